/*
 * Chooses between getting and setting the timezone; Get is zero, the default.
 */
namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

public enum TimeZoneMode
{
    Get = 0,
    Set = 1
}
