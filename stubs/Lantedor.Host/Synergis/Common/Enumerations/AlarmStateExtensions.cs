// Stand-in for the host platform's alarm state helpers.
namespace Lantedor.Synergis.Common.Enumerations
{
    public static class AlarmStateExtensions
    {
        /// <summary>Whether the alarm is still going on: active (acknowledged or not), re-entered or reminding.</summary>
        public static bool IsActive(this AlarmState state)
        {
            return state == AlarmState.Active || state == AlarmState.ActiveAck || state == AlarmState.Reentered || state == AlarmState.Reminding;
        }
    }
}
