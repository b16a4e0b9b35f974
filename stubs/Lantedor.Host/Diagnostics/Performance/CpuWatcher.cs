// Stand-in for the host platform's performance diagnostics: every second, while at least one user has called
// StartUsing, the CPU usage of this process in percent of all cores.
using System;
using System.Diagnostics;
using System.Threading;

namespace Lantedor.Diagnostics.Performance
{
    public sealed class CpuWatcher
    {
        public static CpuWatcher Instance { get; } = new CpuWatcher();

        private readonly object m_lock = new object();
        private int m_users;
        private Timer m_timer;
        private TimeSpan m_lastCpu;
        private DateTime m_lastTime;

        public event EventHandler<CpuUsageEventArgs> CpuUsageCheck;

        public void StartUsing()
        {
            lock (m_lock)
            {
                if (m_users++ > 0)
                    return;
                m_lastCpu = Process.GetCurrentProcess().TotalProcessorTime;
                m_lastTime = DateTime.UtcNow;
                m_timer = new Timer(_ => Check(), null, 1000, 1000);
            }
        }

        public void StopUsing()
        {
            lock (m_lock)
            {
                if (m_users == 0 || --m_users > 0)
                    return;
                m_timer.Dispose();
                m_timer = null;
            }
        }

        private void Check()
        {
            double usage;
            lock (m_lock)
            {
                var cpu = Process.GetCurrentProcess().TotalProcessorTime;
                var now = DateTime.UtcNow;
                var wall = Math.Max((now - m_lastTime).TotalMilliseconds, 1);
                usage = Math.Min(100, (cpu - m_lastCpu).TotalMilliseconds * 100 / wall / Environment.ProcessorCount);
                (m_lastCpu, m_lastTime) = (cpu, now);
            }
            CpuUsageCheck?.Invoke(this, new CpuUsageEventArgs(usage));
        }
    }
}
