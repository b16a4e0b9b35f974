// Stand-in for the host platform's time source, replaceable in tests.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Diagnostics.Timing
{
    public class TimeProvider
    {
        public static TimeProvider Current { get; set; } = new TimeProvider();

        public virtual DateTime UtcNow => DateTime.UtcNow;

        public virtual Task Delay(TimeSpan delay, CancellationToken token) => Task.Delay(delay, token);

        /// <summary>A new, stopped timer.</summary>
        public virtual ITimer GetNewTimer() => new SystemTimer();
    }
}
