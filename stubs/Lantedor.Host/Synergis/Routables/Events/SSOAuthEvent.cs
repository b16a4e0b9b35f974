// Stand-in for the host's single sign-on trace event: one trace of the Directory's authentication loggers, sent to clients that test SSO.
using System;
using Lantedor.Diagnostics.Logging.Core;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Events
{
    public class SSOAuthEvent : Event
    {
        public SSOAuthEvent(EventType type)
            : base(type)
        {
        }

        public string AppDomainName { get; set; }

        public string LoggerFullName { get; set; }

        public string LoggerName { get; set; }

        public LogSeverity LogSeverity { get; set; }

        public string Format { get; set; }

        public string Context { get; set; }

        public DateTime LogTimestamp { get; set; }

        public string HostName { get; set; }

        public int ThreadId { get; set; }

        public string ThreadName { get; set; }
    }
}
