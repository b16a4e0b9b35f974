/*
 * Sends device property updates to the unit as one synchronization stage, kept only when the
 * synchronization type includes device or access-model configuration. The updates are read from
 * the scanner in the constructor. TryCreate therefore performs the scan even when it then wraps
 * the stage in a Skip, and RunAsync sends that snapshot rather than scanning again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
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
    public class SyncDeviceProperties : IStage
    {
        [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Avoid breaking change")]
        ILogger logger { get; }

        /// <summary>
        /// The snapshot is taken when the stage is built and nothing here modifies it afterwards,
        /// so every run of one instance sends the same updates.
        /// </summary>
        List<DevicePropertyUpdate> Updates { get; }

        public static IStage TryCreate(
            IOfflineSynchronizationInfo info,
            ILogger logger,
            IDevicePropertiesScanner scanner
        )
        {
            return Skip.WrapIfNot(info.SynchronizationType.HasAtLeastOneFlag(OfflineSynchronizationOperationType.ConfigureDevice | OfflineSynchronizationOperationType.ConfigureAccessModel),
                 new SyncDeviceProperties(logger, scanner));
        }

        SyncDeviceProperties(ILogger logger, IDevicePropertiesScanner scanner)
        {
            this.logger = logger;
            Updates = scanner.GetDevicePropertyUpdates().ToList();
        }

        public SynchronizationStage Id => SynchronizationStage.DeviceProperties;

        public async Task RunAsync(SyncContext sync, IRequestSender requestSender, CancellationToken cancel, Action<TimeSpan> keepalive)
        {
            // An empty snapshot sends no request at all and only writes a trace.
            if (Updates.Any())
            {
                logger.Debug?.Trace("About to synchronize {0} device properties", Updates.Count);

                await requestSender.SendRequestAndWaitAsync(
                    DeviceProperties.Create(Updates),
                    cancel);

                logger.Debug?.Trace("Device properties synchronization has succeeded");
            }
            else
                logger.Debug?.Trace("No device properties to sync");
        }
    }
}
