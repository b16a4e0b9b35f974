// Stand-in for the SDK's LogonStatusChangedEventArgs.
using System;

namespace Lantedor.Sdk
{
    public class LogonStatusChangedEventArgs : EventArgs
    {
        public LogonStatusChangedEventArgs(string serverName, ConnectionStateCode status)
        {
            ServerName = serverName;
            Status = status;
        }

        public string ServerName { get; }
        public ConnectionStateCode Status { get; }
    }
}
