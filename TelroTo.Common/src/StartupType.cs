namespace TelroTo.Common
{
    public enum StartupType
    {
        /// <summary>
        /// Unknown is the default.
        /// </summary>
        Unknown,
        Auto,
        Manual,
        Disabled,
        // Members below are the ones the other update-service parts use; they are appended so the values above stay.
        AutomaticAndRunning,
        AutomaticButOnDelay
    }
}
