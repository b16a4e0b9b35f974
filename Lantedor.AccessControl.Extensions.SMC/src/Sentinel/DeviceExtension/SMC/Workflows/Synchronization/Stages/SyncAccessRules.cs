/*
 * Replaces the unit's access rules. The stage first sends a delayed delete of the access point
 * rules and then, if the scanner returns any rules, configures them all in one request. TryCreate
 * builds the stage and hands it to Skip.WrapIfNot along with a condition on the requested
 * synchronization type.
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

public class SyncAccessRules : IStage
{
    public SynchronizationStage Id => SynchronizationStage.AccessRules;

    private ILogger Logger { get; }

    private IAccessRuleScanner AccessRules { get; }

    public static IStage TryCreate(SMCDescriptor descriptor, IOfflineSynchronizationInfo info, ILogger logger, IAccessRuleScanner accessRules)
    {
        // The condition is true when the synchronization type has either the AddAccessRules or the
        // RemoveAccessRules flag.
        return Skip.WrapIfNot(
            info.SynchronizationType.HasAtLeastOneFlag(Synergis.Common.Enumerations.OfflineSynchronizationOperationType.AddAccessRules |
                                                       Synergis.Common.Enumerations.OfflineSynchronizationOperationType.RemoveAccessRules),
            new SyncAccessRules(logger, accessRules));
    }

    private SyncAccessRules(ILogger logger, IAccessRuleScanner accessRules)
    {
        Logger = logger;
        AccessRules = accessRules;
    }

    public async Task RunAsync(SyncContext sync, IRequestSender requestSender, CancellationToken cancellationToken, Action<TimeSpan> keepalive)
    {
        // This is sent before the rules are read, even when none follow, so an empty rule set
        // leaves only the delayed deletion.
        await requestSender.SendRequestAndWaitAsync(DeleteAccessPointRulesDelayed.Create(sync), cancellationToken);
        Logger.Debug?.Trace("Access rules deletion has succeeded");

        var rules = AccessRules.GetAccessRules();

        if (rules.Any())
        {
            await requestSender.SendRequestAndWaitAsync(ConfigureAccessRules.Create(rules, sync), cancellationToken);
            Logger.Debug?.Trace("Access rules synchronization has succeeded");
        }
        else
        {
            Logger.Debug?.Trace("No access rules to synchronize");
        }
    }
}
