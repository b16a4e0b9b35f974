// Stand-in for the host platform's Windows event log writer: writes to the trace.
using System;
using System.Diagnostics;

namespace Lantedor.Diagnostics
{
    public static class EventLogService
    {
        public static void WriteWarningEntry(string message) => Trace.TraceWarning(message);
    }
}
