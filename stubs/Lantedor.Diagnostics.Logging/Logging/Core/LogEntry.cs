// Stand-in for the host platform's logging library: one written trace with where and when it was written.
using System;

namespace Lantedor.Diagnostics.Logging.Core
{
    public class LogEntry
    {
        /// <summary>The text of the trace (its format filled with its arguments).</summary>
        public string Message { get; set; }

        /// <summary>The trace as the detailed log layout writes it.</summary>
        public string DetailedFormat { get; set; }

        public Exception Exception { get; set; }

        public string HostName { get; set; }

        public int Indentation { get; set; }

        public string JsonPayload { get; set; }

        public string LoggerName { get; set; }

        public string LoggerFullName { get; set; }

        public LogSeverity LogSeverity { get; set; }

        public string AppDomainName { get; set; }

        public int ThreadId { get; set; }

        public string ThreadName { get; set; }

        public DateTime Timestamp { get; set; }

        public string Context { get; set; }

        public string Format { get; set; }

        public object[] FormatArguments { get; set; }
    }
}
