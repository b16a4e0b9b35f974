// Stand-in for the host platform's network diagnostics: every second, the kilobits per second received and sent by
// all network interfaces of this machine, while someone listens.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;

namespace Lantedor.Diagnostics.Net
{
    public sealed class NetworkWatcher
    {
        public static NetworkWatcher Instance { get; } = new NetworkWatcher();

        private readonly object m_lock = new object();
        private EventHandler<NetworkWatcherEventArgs> m_handlers;
        private Timer m_timer;
        private long m_lastReceived, m_lastSent;
        private DateTime m_lastTime;

        public bool IsNetworkInformationAvailable
        {
            get
            {
                try { return NetworkInterface.GetAllNetworkInterfaces().Length > 0; }
                catch (Exception) { return false; }
            }
        }

        public event EventHandler<NetworkWatcherEventArgs> NetworkUsageCheck
        {
            add
            {
                lock (m_lock)
                {
                    m_handlers += value;
                    if (m_timer == null)
                    {
                        (m_lastReceived, m_lastSent) = ReadTotals();
                        m_lastTime = DateTime.UtcNow;
                        m_timer = new Timer(_ => Check(), null, 1000, 1000);
                    }
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_handlers -= value;
                    if (m_handlers == null)
                    {
                        m_timer?.Dispose();
                        m_timer = null;
                    }
                }
            }
        }

        private static (long received, long sent) ReadTotals()
        {
            var statistics = NetworkInterface.GetAllNetworkInterfaces().Select(n => n.GetIPStatistics()).ToList();
            return (statistics.Sum(s => s.BytesReceived), statistics.Sum(s => s.BytesSent));
        }

        private void Check()
        {
            EventHandler<NetworkWatcherEventArgs> handlers;
            NetworkWatcherEventArgs args;
            lock (m_lock)
            {
                var (received, sent) = ReadTotals();
                var now = DateTime.UtcNow;
                var seconds = Math.Max((now - m_lastTime).TotalSeconds, 0.001);
                args = new NetworkWatcherEventArgs((int)((received - m_lastReceived) * 8 / 1000 / seconds), (int)((sent - m_lastSent) * 8 / 1000 / seconds));
                (m_lastReceived, m_lastSent, m_lastTime) = (received, sent, now);
                handlers = m_handlers;
            }
            handlers?.Invoke(this, args);
        }
    }
}
