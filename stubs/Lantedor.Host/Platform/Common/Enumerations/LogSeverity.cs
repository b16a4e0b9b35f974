// Stand-in for the host platform's severity of a log entry as the platform's log views show it (Lantedor.Platform.Common.Enumerations.LogSeverity).
namespace Lantedor.Platform.Common.Enumerations
{
    public enum LogSeverity
    {
        Debug,
        Information,
        Warning,
        Error,
        Fatal,
        Critical,
        Trace,
        Pii
    }
}
