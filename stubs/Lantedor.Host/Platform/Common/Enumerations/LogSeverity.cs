// Stand-in for the host platform's severity of a log entry as the platform's log views show it (Lantedor.Platform.Common.Enumerations.LogSeverity).
namespace Lantedor.Platform.Common.Enumerations
{
    public enum LogSeverity
    {
        // The values are those of Lantedor.Diagnostics.Logging.Core.LogSeverity, so a severity read from a log entry casts to
        // the same name (that enum's Critical is its Fatal; this one's Critical has no counterpart there).
        Debug = 1,
        Information = 4,
        Warning = 8,
        Error = 16,
        Fatal = 32,
        Critical = 256,
        Trace = 64,
        Pii = 128
    }
}
