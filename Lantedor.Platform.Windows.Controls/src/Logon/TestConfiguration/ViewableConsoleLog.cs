using System;
using System.Text;
using System.Windows;
using Lantedor.Diagnostics.Logging.Core;
using Lantedor.Diagnostics.Logging.Formatting;
using Lantedor.Platform.Common.Enumerations;
using LogSeverity = Lantedor.Platform.Common.Enumerations.LogSeverity;

namespace Lantedor.Platform.Windows.Controls.Logon.TestConfiguration
{
    /// <summary>
    /// ViewableLog is a class that is viewable in the application list
    /// </summary>
    /// <threadsafety static="false" instance="false"/>
    public class ViewableConsoleLog : DependencyObject
    {
        #region Static Fields

        /// <summary>
        /// The host name property
        /// </summary>
        public static readonly DependencyProperty HostNameProperty = DependencyProperty.Register(
            nameof(HostName), typeof(String), typeof(ViewableConsoleLog), new PropertyMetadata(String.Empty));

        /// <summary>
        /// The logger name property
        /// </summary>
        public static readonly DependencyProperty LoggerNameProperty = DependencyProperty.Register(
            nameof(LoggerName), typeof(String), typeof(ViewableConsoleLog), new PropertyMetadata(String.Empty));

        /// <summary>
        /// The timestamp property
        /// </summary>
        public static readonly DependencyProperty TimestampProperty = DependencyProperty.Register(
            nameof(Timestamp), typeof(DateTime), typeof(ViewableConsoleLog), new PropertyMetadata(DateTime.MinValue));

        /// <summary>
        /// The formatted message property
        /// </summary>
        public static readonly DependencyProperty FormatedMessageProperty = DependencyProperty.Register(
            nameof(FormatedMessage), typeof(string), typeof(ViewableConsoleLog), new PropertyMetadata(String.Empty));

        /// <summary>
        /// The log severity property
        /// </summary>
        public static readonly DependencyProperty LogSeverityProperty = DependencyProperty.Register(
            nameof(LogSeverity), typeof(LogSeverity), typeof(ViewableConsoleLog),
            new PropertyMetadata(LogSeverity.Debug));

        /// <summary>
        /// The service domain property
        /// </summary>
        public static readonly DependencyProperty ServiceDomainProperty = DependencyProperty.Register(
            nameof(ServiceDomain), typeof(String), typeof(ViewableConsoleLog), new PropertyMetadata(String.Empty));

        /// <summary>
        /// The context property
        /// </summary>
        public static readonly DependencyProperty ContextProperty = DependencyProperty.Register(
            nameof(Context), typeof(String), typeof(ViewableConsoleLog), new PropertyMetadata(String.Empty));

        /// <summary>
        /// The thread name property
        /// </summary>
        public static readonly DependencyProperty ThreadNameProperty = DependencyProperty.Register(
            nameof(ThreadName), typeof(String), typeof(ViewableConsoleLog), new PropertyMetadata(String.Empty));

        /// <summary>
        /// The detailed format property
        /// </summary>
        public static readonly DependencyProperty DetailedFormatProperty = DependencyProperty.Register(
            nameof(DetailedFormat), typeof(string), typeof(ViewableConsoleLog), new PropertyMetadata(String.Empty));

        /// <summary>
        /// The thread id property
        /// </summary>
        public static readonly DependencyProperty ThreadIdProperty = DependencyProperty.Register(
            nameof(ThreadId), typeof(int), typeof(ViewableConsoleLog), new PropertyMetadata(-1));

        /// <summary>
        /// The detailed message property
        /// </summary>
        public static readonly DependencyProperty DetailedMessageProperty = DependencyProperty.Register(
            nameof(DetailedMessage), typeof(String), typeof(ViewableConsoleLog), new PropertyMetadata(String.Empty));
        #endregion


        #region Properties

        /// <summary>
        /// Gets or sets the DetailedFormatArguments.
        /// </summary>
        public object[] DetailedFormatArguments { get; private set; }

        /// <summary>
        /// Gets or sets the FormatArguments.
        /// </summary>
        public object[] FormatArguments { get; private set; }

        /// <summary>
        /// Gets or sets the Format.
        /// </summary>
        public string Format { get; private set; }

        /// <summary>
        /// Gets or sets the Exception.
        /// </summary>
        public string Exception { get; private set; }


        /// <summary>
        /// Gets or sets the Host.
        /// </summary>
        public Guid Host { get; private set; }

        /// <summary>
        /// Gets or sets the Indentation.
        /// </summary>
        public int Indentation { get; private set; }

        /// <summary>
        /// Gets or sets the JsonPayload.
        /// </summary>
        public string JsonPayload { get; private set; }

        /// <summary>
        /// Gets or sets the LoggerFullName.
        /// </summary>
        public string LoggerFullName { get; private set; }

        /// <summary>
        /// Gets or sets the Detailed message used in the console
        /// </summary>
        public string DetailedMessage
        {
            get => (string)GetValue(DetailedMessageProperty);
            set => SetValue(DetailedMessageProperty, value);
        }

        /// <summary>
        /// Gets or sets the HostName.
        /// </summary>
        public string HostName
        {
            get => (string)GetValue(HostNameProperty);
            set => SetValue(HostNameProperty, value);
        }

        /// <summary>
        /// Gets or sets the LoggerName.
        /// </summary>
        public String LoggerName
        {
            get => (string)GetValue(LoggerNameProperty);
            set => SetValue(LoggerNameProperty, value);
        }

        /// <summary>
        /// Gets or sets the Timestamp.
        /// </summary>
        public DateTime Timestamp
        {
            get => (DateTime)GetValue(TimestampProperty);
            set => SetValue(TimestampProperty, value);
        }

        /// <summary>
        /// Gets or sets the Message.
        /// </summary>
        public String FormatedMessage
        {
            get => (string)GetValue(FormatedMessageProperty);
            set => SetValue(FormatedMessageProperty, value);
        }

        /// <summary>
        /// Gets or sets the Context.
        /// </summary>
        public String Context
        {
            get => (string)GetValue(ContextProperty);
            set => SetValue(ContextProperty, value);
        }

        /// <summary>
        /// Gets or sets the LogSeverity.
        /// </summary>
        public LogSeverity LogSeverity
        {
            get => (LogSeverity)GetValue(LogSeverityProperty);
            set => SetValue(LogSeverityProperty, value);
        }

        /// <summary>
        /// Gets or sets the ServiceDomain.
        /// </summary>
        public String ServiceDomain
        {
            get => (string)GetValue(ServiceDomainProperty);
            set => SetValue(ServiceDomainProperty, value);
        }

        /// <summary>
        /// Gets or sets the ThreadName.
        /// </summary>
        public String ThreadName
        {
            get => (string)GetValue(ThreadNameProperty);
            set => SetValue(ThreadNameProperty, value);
        }

        /// <summary>
        /// Gets or sets the DetailedFormat.
        /// </summary>
        public string DetailedFormat
        {
            get => (string)GetValue(DetailedFormatProperty);
            set => SetValue(DetailedFormatProperty, value);
        }

        /// <summary>
        /// Gets or sets the property to indicate if we should display the logger name in the UI.
        /// </summary>
        public bool HideLogger { get; set; }

        /// <summary>
        /// Gets or sets the ThreadId.
        /// </summary>
        public int ThreadId
        {
            get => (int)GetValue(ThreadIdProperty);
            set => SetValue(ThreadIdProperty, value);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Builds DetailedMessage from FormatedMessage, the detailed section and the exception,
        /// each section closed by a blank line.
        /// </summary>
        private void DetailedMessageBuilder()
        {
            StringBuilder detailedMessageCollector = new StringBuilder();
            detailedMessageCollector.Append(FormatedMessage).Append("\r\n");
            // Placeholders are substituted only when both a format and at least one argument
            // exist; otherwise the raw format is shown.
            if (!string.IsNullOrEmpty(DetailedFormat) && DetailedFormatArguments != null && DetailedFormatArguments.Length != 0)
            {
                detailedMessageCollector.Append("*** Detailed message ***\r\n");
                StringBuilder stringBuilder = new StringBuilder(DetailedFormat);
                for (int i = 0; i < DetailedFormatArguments.Length; i++)
                {
                    // Only non-empty string arguments replace their "{i}" token; any other
                    // argument leaves its placeholder in the text, e.g. "{1}" stays when argument
                    // 1 is an int.
                    if (DetailedFormatArguments[i] is string detailedFormat && !String.IsNullOrEmpty(detailedFormat))
                    {
                        stringBuilder = stringBuilder.Replace("{" + i + "}", detailedFormat);
                    }
                }

                detailedMessageCollector.Append(stringBuilder.ToString()).Append("\r\n\r\n");
            }
            else if (!string.IsNullOrEmpty(DetailedFormat))
            {
                detailedMessageCollector.Append("*** Detailed message ***\r\n");
                detailedMessageCollector.Append(DetailedFormat).Append("\r\n\r\n");
            }

            // The exception section is added only when exception text exists.
            if (!string.IsNullOrEmpty(Exception))
            {
                detailedMessageCollector.Append("*** Exception ***\r\n");
                detailedMessageCollector.Append(Exception).Append("\r\n\r\n"); // double line break
            }

            DetailedMessage = detailedMessageCollector.ToString();
        }

        /// <summary>
        /// Filter function for the listview
        /// </summary>
        public bool ConsoleLogFilter(string searchText)
        {
            // Non-short-circuit |; a null field such as LoggerName counts as no match.
            return (FormatedMessage?.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) ?? -1) >= 0
                | (HostName?.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) ?? -1) >= 0
                | (LoggerName?.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) ?? -1) >= 0
                | (ServiceDomain?.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) ?? -1) >= 0
                | (Context?.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) ?? -1) >= 0;
        }

        /// <summary>
        /// Method to parse the  message of the log in an output 
        /// </summary>
        public String ParseOutputText()
        {
            StringBuilder builder = new StringBuilder();
            // Timestamp has already been converted to local time in the constructor.
            builder.Append(Timestamp).Append(" - ");
            builder.Append(HostName).Append(" ");
            builder.Append(LoggerFullName).Append(" (");
            builder.Append(LogSeverity.ToString()).Append("): ");
            builder.Append(DetailedMessage);
            return builder.ToString();
        }
        /// <summary>
        /// Method to parse the  message of the log in an output 
        /// </summary>
        public String ParseOutputLogFormat()
        {
            TextLogFormatter formatText = new TextLogFormatter();
            // Rebuilds a LogEntry so the library formatter produces the standard text; the
            // exception is recreated from its text only, so its type and stack trace are lost.
            var output = formatText.Format(new LogEntry(
                ServiceDomain,
                LoggerFullName,
                LoggerName,
                (Lantedor.Diagnostics.Logging.Core.LogSeverity)LogSeverity,
                Format,
                FormatArguments,
                DetailedFormat,
                DetailedFormatArguments,
                !string.IsNullOrEmpty(Exception) ? new System.Exception(Exception) : null,
                Context,
                Timestamp,
                HostName,
                ThreadId,
                ThreadName,
                Indentation));
            return output;
        }

        /// <summary> 
        /// Constructor 
        /// </summary> 
        public ViewableConsoleLog(Guid callingHost, LogEntry entry)
            : this(entry.DetailedFormat, entry.Exception?.ToString(), entry.Message, entry.HostName, callingHost, entry.Indentation, entry.JsonPayload,
                entry.LoggerName, entry.LoggerFullName, entry.LogSeverity, entry.AppDomainName, entry.ThreadId, entry.ThreadName,
                entry.Timestamp, entry.Context, entry.Format, entry.FormatArguments)
        {
            // The arguments are copied into a new array so later changes to the entry's array do
            // not alter this log.
            if (entry.DetailedFormatArguments != null && entry.DetailedFormatArguments.Length > 0)
            {
                DetailedFormatArguments = new object[entry.DetailedFormatArguments.Length];
                entry.DetailedFormatArguments.CopyTo(DetailedFormatArguments!, 0);
            }
            // Runs after the chained constructor and the argument copy, because the detailed
            // section needs DetailedFormatArguments.
            DetailedMessageBuilder();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ViewableConsoleLog(string detailedFormat, string exception, string formatedMessage, string hostname, Guid host, int indentation, string jsonPayload, string loggerName, string loggerFullName, Lantedor.Diagnostics.Logging.Core.LogSeverity logSeverity, string serviceDomain, int threadId, string threadName, DateTime timestamp, string context, string format, object[] formatArguments)
        {
            DetailedFormat = detailedFormat;
            FormatArguments = formatArguments;
            Format = format;
            Exception = exception;
            FormatedMessage = formatedMessage;
            HostName = hostname;
            Host = host;
            Indentation = indentation;
            JsonPayload = jsonPayload;
            LoggerFullName = loggerFullName;
            LoggerName = loggerName;
            LogSeverity = (LogSeverity)logSeverity;
            ServiceDomain = serviceDomain;
            ThreadId = threadId;
            ThreadName = threadName;
            // Stored in local time, so displays and ParseOutputText show local time, and
            // ParseOutputLogFormat receives the local value.
            Timestamp = timestamp.ToLocalTime();
            Context = context;
            HideLogger = false;
        }
        #endregion
    }
}
