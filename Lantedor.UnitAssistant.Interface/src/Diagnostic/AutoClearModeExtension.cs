/*
 * Flag tests on AutoClearMode values.
 */
namespace Lantedor.UnitAssistant.Interface.Diagnostic
{
    public static class AutoClearModeExtension
    {
        public static bool HasTimedClearMode(this AutoClearMode autoClearMode)
        {
            // True if either timer flag is set, even when it is combined with other flags.
            return autoClearMode.HasFlag(AutoClearMode.OnTimer) ||
                   autoClearMode.HasFlag(AutoClearMode.OnTimerWhenEntityAvailable);
        }

        public static bool IsTimedClearMode(this AutoClearMode autoClearMode)
        {
            // Stricter than HasTimedClearMode: true only when no flags beyond the two timer ones
            // are set. For example, OnTimer | OnEntityBecomingAvailable is false here but true for
            // HasTimedClearMode.
            return autoClearMode == AutoClearMode.OnTimerWhenEntityAvailable ||
                    autoClearMode == AutoClearMode.OnTimer ||
                    autoClearMode == (AutoClearMode.OnTimerWhenEntityAvailable | AutoClearMode.OnTimer);
        }

        public static bool HasAvailabilityClearMode(this AutoClearMode autoClearMode)
        {
            // OnTimerWhenEntityAvailable counts for both the timed and the availability checks.
            return autoClearMode.HasFlag(AutoClearMode.OnEntityBecomingAvailable) ||
                   autoClearMode.HasFlag(AutoClearMode.OnTimerWhenEntityAvailable);
        }
    }
}
