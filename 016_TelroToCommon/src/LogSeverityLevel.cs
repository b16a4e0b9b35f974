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
        Debug = 4
    }
}
