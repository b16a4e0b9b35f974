/*
 * Sends the full elevator list from the scanner to the unit in one ConfigureAllElevators request.
 * TryCreate's condition for Skip.WrapIfNot requires an Elevator or UpdateElevators flag in the
 * synchronization type and also the ElevatorControl capability on the descriptor.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows.Synchronization.Stages;

using Lantedor.AccessControl.Extensions.Talrorix;
using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;
using Lantedor.AccessControl.Interfaces.AccessManager;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using Lantedor.Sentinel.DeviceExtension.SMC.Utils;
using System;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Class representing the Elevator stage.
/// </summary>
public class SyncElevators : IStage
{
    private readonly ILogger m_logger;
    private readonly IAccessPointGroupScanner m_scanner;
    private readonly ICustomFieldToSynchronizePolicy m_customFieldStrategy;

    public SynchronizationStage Id => SynchronizationStage.Elevators;

    private SyncElevators(
        ILogger logger,
        IAccessPointGroupScanner scanner,
        ICustomFieldToSynchronizePolicy customFieldStrategy)
    {
        m_logger = logger;
        m_scanner = scanner;
        m_customFieldStrategy = customFieldStrategy;
    }

    public static IStage TryCreate(SMCDescriptor descriptor, IOfflineSynchronizationInfo info, ILogger logger, IAccessPointGroupScanner scanner, ICustomFieldToSynchronizePolicy customFieldStrategy)
        => Skip.WrapIfNot(
            info.SynchronizationType.HasAtLeastOneFlag(Synergis.Common.Enumerations.OfflineSynchronizationOperationType.Elevator | Synergis.Common.Enumerations.OfflineSynchronizationOperationType.UpdateElevators) &&
            descriptor.IsSupported(UnitCapabilities.ElevatorControl),
            new SyncElevators(logger, scanner, customFieldStrategy));

    public async Task RunAsync(SyncContext sync, IRequestSender communicator, CancellationToken cancellationToken, Action<TimeSpan> keepalive)
    {
        // Unlike the door and access rule stages, no delete is sent first and no emptiness check
        // is made, so an empty list is still sent as a request.
        var elevators = m_scanner.GetElevators();

        var cmd = ConfigureAllElevators.Create(elevators, sync);

        await communicator.SendRequestAndWaitAsync(cmd, cancellationToken);

        m_logger.Debug?.Trace("Elevators synchronization has succeeded");
    }
}
