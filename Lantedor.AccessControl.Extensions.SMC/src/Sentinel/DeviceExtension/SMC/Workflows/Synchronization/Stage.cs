/*
 * Declares a synchronization stage contract keyed by a SynchronizationStage value, plus a variant
 * whose substages form a tree.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows.Synchronization
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
    using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;

    public interface IStage
    {
        SynchronizationStage Id { get; }

        /// <summary>
        /// Besides the sync context, request sender and cancellation, each stage receives a
        /// keepalive callback that takes a time span.
        /// </summary>
        Task RunAsync(SyncContext sync, IRequestSender requestSender, CancellationToken cancel, Action<TimeSpan> keepalive);
    }

    public interface IStageWithSubstages : IStage
    {
        IEnumerable<IStageWithSubstages> SubStages { get; }
    }
}
