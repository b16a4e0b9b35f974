/*
 * Sends device custom properties to the unit as one synchronization stage. Both TryCreate
 * overloads end in the same test, and the overload taking IOfflineSynchronizationInfo just passes
 * its SynchronizationType along. The stage is kept when that type includes device or access-model
 * configuration, and is wrapped in a no-op Skip otherwise. RunAsync reads the properties from the
 * scanner when it runs, logs how many there are and sends them all in a single
 * DeviceCustomProperties request.
 */
using System;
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
    public class SyncDeviceCustomProperties : IStage
    {
        [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Avoid breaking change")]
        ILogger logger { get; }

        [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Avoid breaking change")]
        IDevicePropertiesScanner deviceCustomPropertiesScanner { get; }

        public static IStage TryCreate(
            IOfflineSynchronizationInfo info,
            ILogger logger,
            IDevicePropertiesScanner scanner)
        {
            return TryCreate(info.SynchronizationType, logger, scanner);
        }

        public static IStage TryCreate(
            OfflineSynchronizationOperationType syncType,
            ILogger logger,
            IDevicePropertiesScanner scanner)
        {
            return Skip.WrapIfNot(syncType.HasAtLeastOneFlag(OfflineSynchronizationOperationType.ConfigureDevice | OfflineSynchronizationOperationType.ConfigureAccessModel),
                 new SyncDeviceCustomProperties(logger, scanner));
        }

        SyncDeviceCustomProperties(ILogger logger, IDevicePropertiesScanner scanner)
        {
            this.logger = logger;
            deviceCustomPropertiesScanner = scanner;
        }

        public SynchronizationStage Id => SynchronizationStage.DeviceCustomProperties;

        public async Task RunAsync(SyncContext sync, IRequestSender requestSender, CancellationToken cancel, Action<TimeSpan> keepalive)
        {
            // The properties are materialized into an array so the logged count and the request
            // share one snapshot. No emptiness check follows, so the request is sent even when the
            // array is empty.
            var updates = deviceCustomPropertiesScanner.GetDeviceCustomProperties().ToArray();

            logger.Debug?.Trace("About to synchronize {0} device custom properties", updates.Length);

            await requestSender.SendRequestAndWaitAsync(
                DeviceCustomProperties.Create(updates),
                cancel);
        }
    }
}
