// Stand-in for the host platform's replaceable timer (a System.Timers.Timer unless a test clock gives another).
using System;
using System.Timers;

namespace Lantedor.Diagnostics.Timing
{
    public interface ITimer : IDisposable
    {
        bool AutoReset { get; set; }

        /// <summary>Milliseconds between start and Elapsed.</summary>
        double Interval { get; set; }

        event ElapsedEventHandler Elapsed;

        void Start();

        void Stop();

        /// <summary>Whether the timer runs (true starts it, false stops it).</summary>
        bool Enabled { get; set; }
    }
}
