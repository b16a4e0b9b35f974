// Stand-in for the host platform's Windows event log writer: writes to the trace.
using System;
using System.Diagnostics;

namespace Lantedor.Diagnostics
{
    public static class EventLogService
    {
        /// <summary>Whether entries go to the Application log when the product's own log can't be written.</summary>
        public static bool FallbackOnApplication { get; set; }

        public static void WriteWarningEntry(string message) => Trace.TraceWarning(message);

        public static void WriteWarningEntryFormat(string format, params object[] args) => Trace.TraceWarning(format, args);

        public static void WriteErrorEntryFormat(string format, params object[] args) => Trace.TraceError(format, args);

        public static void WriteInformationEntryFormat(string format, params object[] args) => Trace.TraceInformation(format, args);
    }
}
