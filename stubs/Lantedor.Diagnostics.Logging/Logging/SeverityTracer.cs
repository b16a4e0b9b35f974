// Stand-in for the host platform's logging library: writes traces of one severity through its logger.
using System;
using System.Runtime.CompilerServices;
using Lantedor.Diagnostics.Logging.Core;

namespace Lantedor.Diagnostics.Logging
{
    public sealed class SeverityTracer
    {
        private readonly ILogger m_logger;
        private readonly LogSeverity m_severity;

        internal SeverityTracer(ILogger logger, LogSeverity severity)
        {
            m_logger = logger;
            m_severity = severity;
        }

        public void Trace(string message, params object[] args) => Trace(new TraceEntry(message, args));

        public void Trace(Exception exception, string message = null, params object[] args)
            => Trace(new TraceEntry(exception, message, args));

        public void Trace(TraceEntry entry) => m_logger.Trace(m_severity, entry);

        public void TraceMethod(string message, [CallerMemberName] string method = null)
            => Trace(new TraceEntry(method + ": " + message));

        public void TraceMethod(TraceEntry entry, [CallerMemberName] string method = null)
        {
            entry.Message = method + ": " + entry.Message;
            Trace(entry);
        }

        public void TraceMethod(Exception exception, string message, [CallerMemberName] string method = null)
            => Trace(new TraceEntry(method + ": " + message) { Exception = exception });
    }
}
