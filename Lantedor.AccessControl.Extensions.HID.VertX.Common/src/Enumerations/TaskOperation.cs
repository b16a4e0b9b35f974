/*
 * Action for a gateway task; numbering starts at 1, so 0 matches neither.
 */
namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

public enum TaskOperation
{
    Restart = 1,
    Stop = 2
}
