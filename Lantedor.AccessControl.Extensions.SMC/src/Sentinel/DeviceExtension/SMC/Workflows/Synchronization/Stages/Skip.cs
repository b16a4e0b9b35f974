/*
 * Provides two stage wrappers used by the synchronization stage factories. Skip.WrapIfNot returns
 * the given stage unchanged when its condition is true. Otherwise it hides the stage behind a Skip
 * whose RunAsync completes at once without touching it, so a factory can always build its stage
 * and let the condition decide whether it runs. Extend passes a plain stage's Id and execution
 * straight through while reporting no substages, so the stage can be used where a stage with
 * substages is expected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows.Synchronization.Stages
{
    public class Skip
        : IStageWithSubstages, IDisposable
    {
        public IStage Next { get; }

        private Skip(IStage next)
        {
            Next = next;
        }

        /// <summary>
        /// A skipped stage was still constructed, so disposal is forwarded to it whenever it is
        /// disposable.
        /// </summary>
        public void Dispose()
        {
            (Next as IDisposable)?.Dispose();
        }

        public SynchronizationStage Id => SynchronizationStage.None;
        public IEnumerable<IStageWithSubstages> SubStages => Enumerable.Empty<IStageWithSubstages>();

        public Task RunAsync(SyncContext sync, IRequestSender requestSender, CancellationToken cancel, Action<TimeSpan> keepalive)
        {
            return Task.FromResult(true);
        }

        public static IStageWithSubstages WrapIfNot(bool dontSkip, IStageWithSubstages stage)
        {
            return dontSkip ? stage : new Skip(stage);
        }

        public static IStage WrapIfNot(bool dontSkip, IStage stage)
        {
            return dontSkip ? stage : new Skip(stage);
        }
    }

    // wraps a stage with a substage
    class Extend
        : IStageWithSubstages
    {
        IStage Next { get; }

        public Extend(IStage next)
        {
            Next = next;
        }

        public SynchronizationStage Id => Next.Id;
        public IEnumerable<IStageWithSubstages> SubStages => Enumerable.Empty<IStageWithSubstages>();

        public Task RunAsync(SyncContext sync, IRequestSender requestSender, CancellationToken cancel, Action<TimeSpan> keepalive) => 
            Next.RunAsync(sync, requestSender, cancel, keepalive);
    }
}
