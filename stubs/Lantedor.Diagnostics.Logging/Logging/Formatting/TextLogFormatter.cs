// Stand-in for the host platform's logging library: the plain-text layout of a trace (time, severity, logger, message, exception).
using System.Globalization;
using System.Text;
using Lantedor.Diagnostics.Logging.Core;

namespace Lantedor.Diagnostics.Logging.Formatting
{
    public class TextLogFormatter
    {
        /// <summary>"time [severity] logger: message", indented by the entry's indentation, then the exception on the next line.</summary>
        public string Format(LogEntry entry)
        {
            var text = new StringBuilder();
            text.Append(entry.Timestamp.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
            text.Append(" [").Append(entry.LogSeverity).Append("] ");
            text.Append(entry.LoggerName).Append(": ");
            text.Append(' ', System.Math.Max(0, entry.Indentation) * 2);
            text.Append(entry.Message ?? entry.Format);
            if (entry.Exception != null)
                text.AppendLine().Append(entry.Exception);
            return text.ToString();
        }
    }
}
