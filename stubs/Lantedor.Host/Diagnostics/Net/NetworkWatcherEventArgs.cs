// Stand-in for the host platform's network diagnostics: one network usage reading, in kilobits per second.
using System;

namespace Lantedor.Diagnostics.Net
{
    public class NetworkWatcherEventArgs : EventArgs
    {
        public NetworkWatcherEventArgs(int received, int sent)
        {
            Received = received;
            Sent = sent;
        }

        public int Received { get; }
        public int Sent { get; }
    }
}
