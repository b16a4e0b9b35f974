/*
 * Patches the unit's IO zones with the changes the scanner reports. TryCreate's condition for
 * Skip.WrapIfNot needs the AddIOZone or RemoveIOZone flag and also the SupportGlobalIO capability.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows.Synchronization.Stages;

using Lantedor.AccessControl.Extensions.Talrorix.Descriptors;
using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using Lantedor.Sentinel.DeviceExtension.SMC.Utils;
using System;
using System.Threading;
using System.Threading.Tasks;

public class SyncIoZones : IStage
{
    public SynchronizationStage Id => SynchronizationStage.IoZones;

    private ILogger Logger { get; }

    private IIoZoneScanner IoZones { get; }

    private SyncIoZones(ILogger logger, IIoZoneScanner ioZones)
    {
        Logger = logger;
        IoZones = ioZones;
    }

    public static IStage TryCreate(SMCDescriptor descriptor, IOfflineSynchronizationInfo info, ILogger logger, IIoZoneScanner ioZones)
        => Skip.WrapIfNot(
            info.SynchronizationType.HasAtLeastOneFlag(Synergis.Common.Enumerations.OfflineSynchronizationOperationType.AddIOZone | Synergis.Common.Enumerations.OfflineSynchronizationOperationType.RemoveIOZone) &&
            descriptor.IsSupported(SMCCapabilities.SupportGlobalIO),
            new SyncIoZones(logger, ioZones));

    public async Task RunAsync(SyncContext sync, IRequestSender requestSender, CancellationToken cancellationToken, Action<TimeSpan> keepalive)
    {
        // The whole scanner result goes into one patch request, while the log counts only its
        // AddOrUpdate entries.
        var zonesToSync = IoZones.GetIoZonesToSync();
        Logger.Debug?.Trace("About to synchronize {0} IO zones", zonesToSync.AddOrUpdate.Length);

        // No separate delete is sent first, and the patch request is sent even when AddOrUpdate is
        // empty.
        await requestSender.SendRequestAndWaitAsync(PatchIoZoneConfiguration.Create(zonesToSync, sync), cancellationToken);

        Logger.Debug?.Trace("IO Zones synchronization has succeeded");
    }
}
