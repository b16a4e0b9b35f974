/*
 * Measures the timing contracts of Debouncer and Throttler with a stopwatch and callbacks that
 * record when they ran. The callbacks run on other threads, so the shared list is locked both when
 * written and when counted, and WaitFor polls every 20 ms for up to 30 seconds instead of relying
 * on a fixed delay.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using TelroTo.Common.Helpers;
using Xunit;

namespace TelroTo.Common.Tests
{
    public class TimingTests
    {
        /// <summary>Waits, up to 30 seconds on a busy machine, for the condition.</summary>
        private static bool WaitFor(System.Func<bool> condition)
        {
            var end = System.DateTime.UtcNow.AddSeconds(30);
            while (!condition() && System.DateTime.UtcNow < end)
                Thread.Sleep(20);
            // The condition is checked once more, so a result reached right at the deadline still
            // counts.
            return condition();
        }

        private static int Count(List<TimeSpan> runs)
        {
            lock (runs)
                return runs.Count;
        }

        [Fact]
        public void Debouncer_runs_once_after_a_burst_of_triggers()
        {
            var watch = Stopwatch.StartNew();
            var runs = new List<TimeSpan>();
            // The false argument keeps triggers made while suspended, the behaviour the next test
            // contrasts with true.
            using (var debouncer = new DebouncerFactory().GetDebouncer(false, () => { lock (runs) runs.Add(watch.Elapsed); }, 500))
            {
                debouncer.Trigger();
                debouncer.Trigger();
                var lastTrigger = watch.Elapsed;
                debouncer.Trigger();

                Assert.True(WaitFor(() => Count(runs) > 0));
                // This wait outlasts the 500 ms timeout, so a second run, if there were one, would
                // have been recorded.
                Thread.Sleep(600);
                Assert.Equal(1, Count(runs));
                // It ran the timeout after the last trigger, not before.
                Assert.True(runs[0] - lastTrigger >= TimeSpan.FromMilliseconds(490), (runs[0] - lastTrigger).ToString());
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
                // 200 ms is four times the 50 ms timeout, so a run that ignored the suspension
                // would already have happened.
                Thread.Sleep(200);
                Assert.Equal(0, kept);

                keeping.Resume();
                discarding.Resume();

                Assert.True(WaitFor(() => kept == 1));
                Thread.Sleep(200);
                // The keeping debouncer has run by now, while the discarding one, whose only
                // trigger came while it was suspended, must not have run.
                Assert.Equal(0, discarded);
            }
        }

        [Fact]
        public void Throttler_runs_at_once_then_at_most_once_per_window()
        {
            var watch = Stopwatch.StartNew();
            var runs = new List<TimeSpan>();
            using (var throttler = new Throttler(false, () => { lock (runs) runs.Add(watch.Elapsed); }, 400))
            {
                throttler.Trigger();
                Assert.True(WaitFor(() => Count(runs) == 1));

                throttler.Trigger();
                throttler.Trigger();

                Assert.True(WaitFor(() => Count(runs) == 2));
                // The extra wait confirms that the two triggers made within one window were merged
                // into a single run.
                Thread.Sleep(200);
                Assert.Equal(2, Count(runs));
                // The two triggers in the window ran once, when the window from the first run had passed.
                Assert.True(runs[1] - runs[0] >= TimeSpan.FromMilliseconds(390), (runs[1] - runs[0]).ToString());
            }
        }
    }
}
