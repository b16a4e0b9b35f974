/*
 * Chooses between getting (0) and setting (1) the alarm log size.
 */
namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations
{
    public enum AlarmLogSizeMode : int
    {
        Get = 0,
        Set = 1,
    }
}
