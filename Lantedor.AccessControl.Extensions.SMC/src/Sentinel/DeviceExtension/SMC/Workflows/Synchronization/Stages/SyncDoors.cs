/*
 * Replaces the unit's door configuration. A delayed delete of all doors is sent first, then the
 * doors from the scanner are configured in one request when there are any. TryCreate passes
 * Skip.WrapIfNot a condition that is true when the synchronization type has the Door or the
 * UpdateDoors flag.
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

public class SyncDoors : IStage
{
    public SynchronizationStage Id => SynchronizationStage.Doors;

    private ILogger Logger { get; }

    private IAccessPointGroupScanner DoorScanner { get; }

    private SyncDoors(ILogger logger, IAccessPointGroupScanner doors)
    {
        Logger = logger;
        DoorScanner = doors;
    }

    public static IStage TryCreate(SMCDescriptor descriptor, IOfflineSynchronizationInfo info, ILogger logger, IAccessPointGroupScanner doors)
        => Skip.WrapIfNot(info.SynchronizationType.HasAtLeastOneFlag(Synergis.Common.Enumerations.OfflineSynchronizationOperationType.Door | Synergis.Common.Enumerations.OfflineSynchronizationOperationType.UpdateDoors),
            new SyncDoors(logger, doors));

    public async Task RunAsync(SyncContext sync, IRequestSender communicator, CancellationToken cancellationToken, Action<TimeSpan> keepalive)
    {
        // The deletion is requested even if the scanner then returns no doors, in which case no
        // configure request follows.
        await communicator.SendRequestAndWaitAsync(DeleteDoorsDelayed.Create(sync), cancellationToken);

        Logger.Debug?.Trace("Doors deletion has succeeded");

        var doors = DoorScanner.GetDoors();
        if (doors.Any())
        {
            await communicator.SendRequestAndWaitAsync(ConfigureDoors.Create(doors, sync), cancellationToken);
            Logger.Debug?.Trace("Doors synchronization has succeeded");
        }
        else
        {
            Logger.Debug?.Trace("No doors to synchronize");
        }
    }
}
