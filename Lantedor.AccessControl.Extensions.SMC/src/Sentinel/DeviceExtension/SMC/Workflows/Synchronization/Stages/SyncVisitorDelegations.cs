/*
 * Sends all visitor delegations from the scanner to the unit in one request. TryCreate's condition
 * for Skip.WrapIfNot joins three checks on the descriptor, the synchronization type and the custom
 * field policy.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows.Synchronization.Stages;

using Lantedor.AccessControl.Extensions.Talrorix;
using Lantedor.AccessControl.Extensions.Talrorix.Descriptors;
using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using Lantedor.Sentinel.DeviceExtension.SMC.Utils;
using Lantedor.Synergis.Common.Enumerations;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Class representing the Visitor Delegations stage.
/// </summary>
public class SyncVisitorDelegations : IStage
{
    public SynchronizationStage Id => SynchronizationStage.VisitorDelegations;

    private ILogger logger { get; }

    private IVisitorDelegationScanner delegationScanner { get; }

    private SyncVisitorDelegations(
        ILogger logger,
        IVisitorDelegationScanner delegationScanner)
    {
        this.logger = logger;
        this.delegationScanner = delegationScanner;
    }

    public static IStage TryCreate(
        SMCDescriptor descriptor,
        IOfflineSynchronizationInfo info,
        ILogger logger,
        IVisitorDelegationScanner delegationScanner,
        ICustomFieldToSynchronizePolicy customFieldToSynchronizePolicy)
        => Skip.WrapIfNot(
            descriptor.IsSupported(SMCCapabilities.VisitorDelegations) &&
            info.SynchronizationType.HasAtLeastOneFlag(OfflineSynchronizationOperationType.UpdateVisitorDelegations) &&
            customFieldToSynchronizePolicy.GetCustomFieldsOfInterest(Synergis.Common.Enumerations.EntityType.Visitor).Any(x => x.FieldName == "TurnstileANSSI" && x.ValueType == CustomFieldType.Boolean),
            new SyncVisitorDelegations(logger, delegationScanner));

    public async Task RunAsync(SyncContext sync, IRequestSender requestSender, CancellationToken cancellationToken, Action<TimeSpan> keepalive)
    {
        // ToList reads the scanner once, so the logged count and the request use the same items.
        // An empty list is still sent.
        var visitorDelegation = this.delegationScanner.GetVisitorDelegations().ToList();

        this.logger.Debug?.Trace("About to synchronize {0} visitor delegations", visitorDelegation.Count);
        var cmd = ConfigureAllVisitorDelegation.Create(visitorDelegation, sync);

        await requestSender.SendRequestAndWaitAsync(cmd, cancellationToken);
        this.logger.Debug?.Trace("Visitor delegations synchronization has succeeded");
    }
}
