/*
 * Pushes area configuration to the unit as one synchronization stage. TryCreate keeps the stage
 * only when the synchronization type includes cardholder or cardholder-group access-rule
 * configuration, and a no-op Skip stands in otherwise. At run time the stage first asks the unit
 * to delete its areas. It then reads the current areas from the scanner and sends them in one
 * ConfigureArea request built with the shared SyncContext.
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
using Lantedor.AccessControl.Extensions.Talrorix;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Sentinel.DeviceExtension.SMC.Utils;
using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows.Synchronization.Stages
{
    public class SyncAreas : IStage
    {
        public SynchronizationStage Id => SynchronizationStage.Areas;

        IAreaScanner AreaScanner { get; }

        [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Avoid breaking change")]
        ILogger logger { get; }

        [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Avoid breaking change")]
        ICustomFieldToSynchronizePolicy customFieldStrategy { get; }

        public static IStage TryCreate(
            SMCDescriptor descriptor,
            IOfflineSynchronizationInfo info,
            ILogger logger,
            IAreaScanner areas,
            ICustomFieldToSynchronizePolicy customFieldStrategy)
        {
            return Skip.WrapIfNot(info.SynchronizationType.HasAtLeastOneFlag(OfflineSynchronizationOperationType.ConfigureCardholderAccessRules | OfflineSynchronizationOperationType.ConfigureCardholderGroupAccessRules),
                 new SyncAreas(logger, areas, customFieldStrategy));
        }

        SyncAreas(ILogger logger, IAreaScanner areascanner, ICustomFieldToSynchronizePolicy customFieldStrategy)
        {
            this.logger = logger;
            AreaScanner = areascanner;
            this.customFieldStrategy = customFieldStrategy;
        }

        public async Task RunAsync(SyncContext sync, IRequestSender requestSender, CancellationToken cancel, Action<TimeSpan> keepalive)
        {
            // The delete request is sent and awaited before anything else, and it goes out even
            // when the scan below turns out empty.
            await requestSender.SendRequestAndWaitAsync(DeleteAreasDelayed.Create(), cancel);

            // Areas are read when the stage runs, not when TryCreate builds it, so they reflect
            // the scanner's state at run time.
            var areas = AreaScanner.GetAreas();

            // With no areas only a trace is written, and no configure request follows the delete.
            if (areas.Any())
                await requestSender.SendRequestAndWaitAsync(ConfigureArea.Create(areas, sync), cancel);
            else
                logger.Debug?.Trace("No areas to synchronize");
        }
    }
}
