/*
 * Records, per synchronization stage, when the current run started and the start time of the last
 * successful run, and from these computes the time up to which data is known synchronized across
 * stages. Each update swaps in a new immutable dictionary atomically, so callers on different
 * threads need no lock. For a stage, Started should precede CompletedSuccessfully.
 */
using System;
using System.Collections.Immutable;
using System.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows
{
    public class SynchronizationStageHistoryTracker
    {
        private ImmutableDictionary<SynchronizationStage, StageState> m_state =
            ImmutableDictionary<SynchronizationStage, StageState>.Empty;

        public void Started(DateTime utcNow, SynchronizationStage stage)
        {
            // The Unknown stage is never recorded.
            if (stage == SynchronizationStage.Unknown)
            {
                return;
            }

            ImmutableInterlocked.AddOrUpdate(
                ref m_state,
                stage,
                s => StageState.Empty.Started(utcNow),
                (s, previous) => previous.Started(utcNow));
        }

        public void CompletedSuccessfully(DateTime utcNow, SynchronizationStage stage)
        {
            if (stage == SynchronizationStage.Unknown)
            {
                return;
            }

            ImmutableInterlocked.AddOrUpdate(
                ref m_state,
                stage,
                s => StageState.Empty.CompletedSuccessfully(utcNow),
                (s, previous) => previous.CompletedSuccessfully(utcNow));
        }

        /// <returns>The DateTime in UTC for which this tracker can guarantee that all Data is synchronized across the given stages.</returns>
        public DateTime DataSynchronizedSafePoint(params SynchronizationStage[] stages)
        {
            // Example: if stage A last completed a run that started at 10:00 and stage B one that
            // started at 09:50, the result is 09:50. A stage that never completed yields
            // DateTime.MinValue, and an empty stages array makes Min throw
            // InvalidOperationException.
            return stages
                .Select(stage => m_state.TryGetValue(stage, out var state) ? state.LastCompletedStartTimeUtc ?? DateTime.MinValue : DateTime.MinValue)
                .Min();
        }

        private class StageState
        {
            private StageState(DateTime? PendingStartedUtc, DateTime? LastCompletedStartTimeUtc)
            {
                this.PendingStartedUtc = PendingStartedUtc;
                this.LastCompletedStartTimeUtc = LastCompletedStartTimeUtc;
            }

            public DateTime? PendingStartedUtc { get; }

            public static StageState Empty { get; } = new StageState(default(DateTime?), default(DateTime?));

            public DateTime? LastCompletedStartTimeUtc { get; }

            public StageState Started(DateTime tsUtc) => new StageState(tsUtc, LastCompletedStartTimeUtc);

            /// <summary>
            /// Completion stores the run's start time, not tsUtc. Completing without a prior
            /// Started stores null, which the safe point reads as MinValue.
            /// </summary>
            public StageState CompletedSuccessfully(DateTime tsUtc) => new StageState(default(DateTime?), PendingStartedUtc);
        }
    }
}
