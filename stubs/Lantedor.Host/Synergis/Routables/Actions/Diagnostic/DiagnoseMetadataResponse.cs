// Stand-in for the host platform's answer of an authentication role to a metadata check: the trace it wrote about it.
using System;
using Lantedor.Diagnostics.Logging.Core;

namespace Lantedor.Synergis.Routables.Actions.Diagnostic
{
    public class DiagnoseMetadataResponse
    {
        public string AppDomainName { get; set; }

        public string LoggerFullName { get; set; }

        public string LoggerName { get; set; }

        public LogSeverity LogSeverity { get; set; }

        public string Format { get; set; }

        public string Context { get; set; }

        public DateTime Timestamp { get; set; }

        public string HostName { get; set; }

        public int ThreadId { get; set; }

        public string ThreadName { get; set; }
    }
}
