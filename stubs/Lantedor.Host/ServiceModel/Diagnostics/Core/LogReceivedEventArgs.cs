// Stand-in for the host platform's event data of a local log entry received (Lantedor.ServiceModel.Diagnostics.Core.LogReceivedEventArgs).
using System;

namespace Lantedor.ServiceModel.Diagnostics.Core
{
    public class LogReceivedEventArgs : EventArgs
    {
        public LogReceivedEventArgs(Lantedor.Diagnostics.Logging.Core.LogEntry logEntry)
        {
            LogEntry = logEntry;
        }

        /// <summary>The entry received.</summary>
        public Lantedor.Diagnostics.Logging.Core.LogEntry LogEntry { get; }
    }
}
