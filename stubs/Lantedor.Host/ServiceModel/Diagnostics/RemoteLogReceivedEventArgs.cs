// Stand-in for the host platform's event data of a remote log entry received (Lantedor.ServiceModel.Diagnostics.RemoteLogReceivedEventArgs).
using System;

namespace Lantedor.ServiceModel.Diagnostics
{
    public class RemoteLogReceivedEventArgs : EventArgs
    {
        public RemoteLogEntry LogEntry { get; set; }
    }
}
