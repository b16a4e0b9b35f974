// Stand-in for the host platform's legacy action kinds (Lantedor.Sentinel.Common.Enumerations.ActionType).
namespace Lantedor.Sentinel.Common.Enumerations
{
    public enum ActionType
    {
        Alarm_AckAlarm,
    }
}
