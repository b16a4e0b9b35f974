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

        /// <summary>The arguments of the detailed format.</summary>
        public object[] DetailedFormatArguments { get; set; }

        public LogEntry()
        {
        }

        /// <summary>A trace with all its parts; its message is the format filled with the arguments (the format as it is when they do not fit).</summary>
        public LogEntry(string appDomainName, string loggerFullName, string loggerName, LogSeverity logSeverity, string format, object[] formatArguments,
            string detailedFormat, object[] detailedFormatArguments, Exception exception, string context, DateTime timestamp, string hostName,
            int threadId, string threadName, int indentation)
        {
            AppDomainName = appDomainName;
            LoggerFullName = loggerFullName;
            LoggerName = loggerName;
            LogSeverity = logSeverity;
            Format = format;
            FormatArguments = formatArguments;
            DetailedFormat = detailedFormat;
            DetailedFormatArguments = detailedFormatArguments;
            Exception = exception;
            Context = context;
            Timestamp = timestamp;
            HostName = hostName;
            ThreadId = threadId;
            ThreadName = threadName;
            Indentation = indentation;
            Message = FormatMessage(format, formatArguments);
        }

        private static string FormatMessage(string format, object[] arguments)
        {
            if (format == null || arguments == null || arguments.Length == 0)
                return format;
            try
            {
                return string.Format(System.Globalization.CultureInfo.CurrentCulture, format, arguments);
            }
            catch (FormatException)
            {
                return format;
            }
        }
    }
}
