/*
 * Rebuilds the unit's zones. A delayed delete is sent, then one configure request per zone from
 * the scanner, then a refresh. TryCreate's condition for Skip.WrapIfNot is true when the
 * synchronization type has the Zone, AddZone or RemoveZone flag.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows.Synchronization.Stages;

using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using Lantedor.Sentinel.DeviceExtension.SMC.Utils;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

public class SyncZones : IStage
{
    private ILogger Logger { get; }

    private IZoneScanner ZoneScanner { get; }

    public static IStage TryCreate(SMCDescriptor descriptor, IOfflineSynchronizationInfo info, ILogger logger, IZoneScanner zoneScanner)
    {
        return Skip.WrapIfNot(
            info.SynchronizationType.HasAtLeastOneFlag(Synergis.Common.Enumerations.OfflineSynchronizationOperationType.Zone |
                                                       Synergis.Common.Enumerations.OfflineSynchronizationOperationType.AddZone |
                                                       Synergis.Common.Enumerations.OfflineSynchronizationOperationType.RemoveZone),
            new SyncZones(logger, zoneScanner));
    }

    private SyncZones(ILogger logger, IZoneScanner zoneScanner)
    {
        Logger = logger;
        ZoneScanner = zoneScanner;
    }

    public SynchronizationStage Id => SynchronizationStage.Zones;

    public async Task RunAsync(SyncContext sync, IRequestSender requestSender, CancellationToken cancellationToken, Action<TimeSpan> keepalive)
    {
        // Awaited before any zone is configured, so the deletion request completes ahead of the
        // new configuration.
        await requestSender.SendRequestAndWaitAsync(DeleteZonesDelayed.Create(sync), cancellationToken);
        Logger.Debug?.Trace("Zones deletion has succeeded");

        // All configure requests start at once and are awaited together. If any fails, the await
        // throws, the refresh is skipped and the stage fails. With no zones, the wait completes at
        // once.
        await Task.WhenAll(
            ZoneScanner.GetZonesToSync().Select(e => requestSender.SendRequestAndWaitAsync(ConfigureZone.Create(e, sync), cancellationToken)));

        Logger.Debug?.Trace("Zone synchronization has succeeded");

        // A failed refresh is only logged, so the stage still succeeds once the zones are
        // configured.
        try
        {
            await requestSender.SendRequestAndWaitAsync(RefreshZones.Create(sync), cancellationToken);
            Logger.Debug?.Trace("Zones refresh has succeeded");
        }
        catch (Exception e)
        {
            Logger.Info?.Trace(e, "Refresh zone command has failed: {0}", e.Message);
        }
    }
}
