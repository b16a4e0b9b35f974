// Stand-in for the host platform's logging library: a named logger.
using System;
using Lantedor.Diagnostics.Logging.Core;

namespace Lantedor.Diagnostics.Logging
{
    public interface ILogger
    {
        string FullName { get; }

        bool IsDebugEnabled { get; }
        bool IsPerformanceEnabled { get; }
        bool IsInformationEnabled { get; }
        bool IsWarningEnabled { get; }
        bool IsErrorEnabled { get; }
        bool IsFatalEnabled { get; }
        bool IsSeverityEnabled(LogSeverity severity);

        /// <summary>The tracer of one severity, or null when that severity is off.</summary>
        SeverityTracer Debug { get; }
        SeverityTracer Performance { get; }
        SeverityTracer Info { get; }
        SeverityTracer Warning { get; }
        SeverityTracer Error { get; }
        SeverityTracer Fatal { get; }

        void Trace(LogSeverity severity, TraceEntry entry);

        void TraceDebug(string message, params object[] args);
        void TraceDebug(Exception exception, string message = null, params object[] args);
        void TraceDebug(TraceEntry entry);
        void TracePerformance(string message, params object[] args);
        void TracePerformance(Exception exception, string message = null, params object[] args);
        void TracePerformance(TraceEntry entry);
        void TraceInformation(string message, params object[] args);
        void TraceInformation(Exception exception, string message = null, params object[] args);
        void TraceInformation(TraceEntry entry);
        void TraceWarning(string message, params object[] args);
        void TraceWarning(Exception exception, string message = null, params object[] args);
        void TraceWarning(TraceEntry entry);
        void TraceError(string message, params object[] args);
        void TraceError(Exception exception, string message = null, params object[] args);
        void TraceError(TraceEntry entry);
        void TraceFatal(string message, params object[] args);
        void TraceFatal(Exception exception, string message = null, params object[] args);
        void TraceFatal(TraceEntry entry);
    }
}
