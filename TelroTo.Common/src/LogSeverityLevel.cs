namespace TelroTo.Common
{
    public enum LogSeverityLevel
    {
        /// <summary>
        /// Lower values are more severe.
        /// </summary>
        Fatal = 0,
        Error = 1,
        Warn = 2,
        Info = 3,
        Debug = 4,
        // Members below are the ones the other update-service parts use; they are appended so the values above stay.
        ERROR = Error
    }
}
