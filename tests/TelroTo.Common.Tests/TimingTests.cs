using System.Threading;
using TelroTo.Common.Helpers;
using Xunit;

namespace TelroTo.Common.Tests
{
    public class TimingTests
    {
        /// <summary>Waits, up to five seconds on a busy machine, for the condition.</summary>
        private static bool WaitFor(System.Func<bool> condition)
        {
            var end = System.DateTime.UtcNow.AddSeconds(5);
            while (!condition() && System.DateTime.UtcNow < end)
                Thread.Sleep(20);
            return condition();
        }

        [Fact]
        public void Debouncer_runs_once_after_a_burst_of_triggers()
        {
            var runs = 0;
            using (var debouncer = new DebouncerFactory().GetDebouncer(false, () => Interlocked.Increment(ref runs), 200))
            {
                debouncer.Trigger();
                debouncer.Trigger();
                debouncer.Trigger();
                Assert.Equal(0, runs);

                Assert.True(WaitFor(() => runs > 0));
                Thread.Sleep(300);
                Assert.Equal(1, runs);
            }
        }

        [Fact]
        public void Debouncer_replays_a_trigger_made_while_suspended_unless_told_to_discard()
        {
            var kept = 0;
            var discarded = 0;
            using (var keeping = new Debouncer(false, () => Interlocked.Increment(ref kept), 50))
            using (var discarding = new Debouncer(true, () => Interlocked.Increment(ref discarded), 50))
            {
                keeping.Suspend();
                discarding.Suspend();
                keeping.Trigger();
                discarding.Trigger();
                Thread.Sleep(200);
                Assert.Equal(0, kept);

                keeping.Resume();
                discarding.Resume();

                Assert.True(WaitFor(() => kept == 1));
                Thread.Sleep(200);
                Assert.Equal(0, discarded);
            }
        }

        [Fact]
        public void Throttler_runs_at_once_then_at_most_once_per_window()
        {
            var runs = 0;
            using (var throttler = new Throttler(false, () => Interlocked.Increment(ref runs), 400))
            {
                throttler.Trigger();
                Assert.True(WaitFor(() => runs == 1));

                throttler.Trigger();
                throttler.Trigger();
                Thread.Sleep(100);
                Assert.Equal(1, runs);

                Assert.True(WaitFor(() => runs == 2));
                Thread.Sleep(200);
                Assert.Equal(2, runs);
            }
        }
    }
}
