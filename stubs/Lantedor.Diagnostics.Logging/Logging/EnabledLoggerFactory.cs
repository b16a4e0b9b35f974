// Stand-in for the host platform's logging library: an EnabledLogger for a severity, or null when it is off.
using Lantedor.Diagnostics.Logging.Core;

namespace Lantedor.Diagnostics.Logging
{
    public static class EnabledLoggerFactory
    {
        public static EnabledLogger? FromLogSeverity(this ILogger logger, LogSeverity severity)
            => logger != null && logger.IsSeverityEnabled(severity) ? new EnabledLogger(logger, severity, null) : (EnabledLogger?)null;
    }
}
