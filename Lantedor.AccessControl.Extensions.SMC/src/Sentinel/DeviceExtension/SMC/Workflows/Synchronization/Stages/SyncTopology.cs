/*
 * Sends topology links to the unit as one synchronization stage. The stage is kept only when the
 * synchronization type includes topology configuration, and is replaced by a no-op Skip otherwise.
 * RunAsync reads the links from the scanner when it runs and sends them in one ConfigureTopology
 * request built with the shared SyncContext. It writes a trace before the send and another after
 * the reply.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using Lantedor.Diagnostics.Logging;
using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Sentinel.DeviceExtension.SMC.Utils;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows.Synchronization.Stages
{
    public class SyncTopology : IStage
    {
        public SynchronizationStage Id => SynchronizationStage.Topology;

        [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Avoid breaking change")]
        ILogger logger { get; }

        [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Avoid breaking change")]
        ITopologyLinkScanner topologyLinkScanner { get; }

        public static IStage TryCreate(
            SMCDescriptor descriptor,
            IOfflineSynchronizationInfo info,
            ILogger logger,
            ITopologyLinkScanner scanner)
        {
            return Skip.WrapIfNot(info.SynchronizationType.HasAtLeastOneFlag(OfflineSynchronizationOperationType.ConfigureTopology),
                 new SyncTopology(logger, scanner));
        }

        SyncTopology(ILogger logger, ITopologyLinkScanner scanner)
        {
            this.logger = logger;
            topologyLinkScanner = scanner;
        }

        public async Task RunAsync(SyncContext sync, IRequestSender requestSender, CancellationToken cancel, Action<TimeSpan> keepalive)
        {
            // The links are read at run time, not when TryCreate builds the stage. No emptiness
            // check follows, so the request is sent whatever the scanner returns.
            var topology = topologyLinkScanner.GetTopologyLinks();

            logger.Debug?.Trace("About to synchronize topology links");

            await requestSender.SendRequestAndWaitAsync(ConfigureTopology.Create(topology, sync), cancel);

            logger.Debug?.Trace("Topology links synchronization has succeeded");
        }
    }
}
