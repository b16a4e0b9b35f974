// Stand-in for the host platform's timer: an ITimer over System.Timers.Timer.
using System.Timers;

namespace Lantedor.Diagnostics.Timing
{
    public sealed class SystemTimer : ITimer
    {
        private readonly Timer m_timer = new Timer();

        public bool AutoReset { get => m_timer.AutoReset; set => m_timer.AutoReset = value; }

        public double Interval { get => m_timer.Interval; set => m_timer.Interval = value; }

        public event ElapsedEventHandler Elapsed
        {
            add => m_timer.Elapsed += value;
            remove => m_timer.Elapsed -= value;
        }

        public void Start() => m_timer.Start();

        public void Stop() => m_timer.Stop();

        public void Dispose() => m_timer.Dispose();

        public bool Enabled { get => m_timer.Enabled; set => m_timer.Enabled = value; }
    }
}
