// Stand-in for the host platform's logging library: one trace with its message and details.
using System;
using System.Globalization;

namespace Lantedor.Diagnostics.Logging
{
    public class TraceEntry
    {
        public TraceEntry()
        {
        }

        public TraceEntry(string message, params object[] args)
        {
            Message = Format(message, args);
        }

        public TraceEntry(Exception exception, string message, params object[] args)
            : this(message ?? exception?.Message, args)
        {
            Exception = exception;
        }

        public string Message { get; set; }

        public string DetailedMessage { get; set; }

        /// <summary>The arguments the detailed message was formatted with.</summary>
        public object[] DetailedMessageArguments { get; private set; } = new object[0];

        public object Payload { get; set; }

        public Exception Exception { get; set; }

        public TraceEntry SetDetailedMessage(string message, params object[] args)
        {
            DetailedMessage = Format(message, args);
            DetailedMessageArguments = args ?? new object[0];
            return this;
        }

        public override string ToString()
        {
            var text = Message;
            if (!string.IsNullOrEmpty(DetailedMessage))
                text += " | " + DetailedMessage;
            if (Payload != null)
                text += " | " + Payload;
            if (Exception != null)
                text += Environment.NewLine + Exception;
            return text;
        }

        internal static string Format(string message, object[] args)
        {
            if (message == null || args == null || args.Length == 0)
                return message;
            try
            {
                return string.Format(CultureInfo.InvariantCulture, message, args);
            }
            catch (FormatException)
            {
                return message + " " + string.Join(", ", args);
            }
        }
    }
}
