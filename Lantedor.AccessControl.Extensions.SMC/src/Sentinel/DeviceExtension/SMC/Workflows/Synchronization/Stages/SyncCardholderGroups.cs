/*
 * Pushes cardholder groups to the unit, either as a full resend or as a diff against the per-group
 * guard values the unit reports. The list comes from the scanner and is extended with groups tied
 * to access point groups selected by custom field values. The diff path runs only when the
 * descriptor capability and the feature flag are both on. It sends only new or changed groups and
 * deletes the groups the unit holds that the list lacks. An empty guard list or any failure in
 * that path falls back to sending the whole list.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows.Synchronization.Stages;

using Lantedor.AccessControl.Common;
using Lantedor.AccessControl.Extensions.Talrorix.Descriptors;
using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using Lantedor.Sentinel.DeviceExtension.SMC.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

public class SyncCardholderGroups : IStage
{
    private SMCDescriptor Descriptor { get; }

    public SynchronizationStage Id => SynchronizationStage.CardholderGroups;

    private ILogger Logger { get; }

    private ICardholderAndCardholderGroupScanner GroupScanner { get; }

    private IAccessPointGroupScanner AccessPointGroupScanner { get; }

    /// <summary>
    /// The condition given to Skip.WrapIfNot is true when the synchronization type has the Group or
    /// the AddGroup flag.
    /// </summary>
    public static IStage TryCreate(
        SMCDescriptor descriptor,
        IOfflineSynchronizationInfo info, ILogger logger,
        IAccessPointGroupScanner apgScanner, ICardholderAndCardholderGroupScanner scanner)
        => Skip.WrapIfNot(info.SynchronizationType.HasAtLeastOneFlag(Synergis.Common.Enumerations.OfflineSynchronizationOperationType.Group |
                                                                     Synergis.Common.Enumerations.OfflineSynchronizationOperationType.AddGroup),
            new SyncCardholderGroups(descriptor, logger, apgScanner, scanner));

    public SyncCardholderGroups(SMCDescriptor descriptor, ILogger logger, IAccessPointGroupScanner apgScanner, ICardholderAndCardholderGroupScanner scanner)
    {
        this.Descriptor = descriptor;
        Logger = logger;
        GroupScanner = scanner;
        AccessPointGroupScanner = apgScanner;
    }

    public async Task RunAsync(SyncContext sync, IRequestSender requestSender, CancellationToken cancellationToken, Action<TimeSpan> keepalive)
    {
        var chGroups = GroupScanner.GetCardholderGroups();

        //filter card holder and access point group with custom filter
        var accessPointGroup = AccessPointGroupScanner.GetEntitiesFromCustomFieldValues();
        // These groups are appended without merging, so a group present in both results appears
        // twice.
        if (accessPointGroup.Any())
            chGroups = chGroups.Concat(GroupScanner.GetSpecificCardholderGroups(accessPointGroup));

        var forceFullSync = false;

        if (this.Descriptor.IsSupported(SMCCapabilities.CardholderGroupPartialSync) &&
            AccessControlFeatureFlags.AccessManagerSynchronization.Instance.PartialCardholderGroupSyncToTalrorixEnabled)
        {
            try
            {
                // Get the cardholder group guards from the unit
                var getGroups = GetCardholderGroupGuards.Create();
                var guards = await requestSender.SendRequestAndGetResponseAsync<CardholderGroupIdentity[]>(getGroups, cancellationToken);
                // An empty guard array sends everything through the full path instead of the diff.
                if (!guards.Any())
                {
                    forceFullSync = true;
                }
                else
                {
                    // Check which cardholder groups to sync
                    var chGroupsToSync = new List<AccessControl.Extensions.Talrorix.OfflineSynchronization.CardholderGroup>();

                    // ToDictionary throws if the unit reports the same group id twice. The catch
                    // below then turns that into a full sync.
                    var guardsDic = guards.ToDictionary(x => x.IdGroup, x => x.Guard);
                    // Example: with unit guards A=1, B=2 and C=3, and listed groups A with guard
                    // 1, B with guard 5 and a new D, the code sends B and D and deletes C.
                    foreach (var group in chGroups)
                    {
                        string? guard;
                        if (guardsDic.TryGetValue(group.EntityGuid, out guard))
                        {
                            // Cardholder group is already on the unit - check the guard to see if it needs to be synchronized again.
                            if (guard != group.Guard)
                            {
                                chGroupsToSync.Add(group);
                            }

                            // Removing each matched key leaves in guardsDic only the groups the
                            // unit holds that the list lacks. A second occurrence of the same
                            // group then finds no entry and is queued again.
                            guardsDic.Remove(group.EntityGuid);
                        }
                        else
                        {
                            // Cardholder group is not on the unit - it needs to be synchronized.
                            chGroupsToSync.Add(group);
                        }
                    }

                    if (chGroupsToSync.Any())
                    {
                        var cmd = ConfigurePartialCardholderGroups.Create(chGroupsToSync, sync);
                        await requestSender.SendRequestAndWaitAsync(cmd, cancellationToken);
                    }
                    else
                    {
                        Logger.Info?.Trace("No cardholder group changes required to sync to unit");
                    }

                    // Any leftover cardholder group guards that didn't exist in the cardholder group list need to be deleted.
                    var leftoverGuardsKeys = guardsDic.Keys;
                    if (leftoverGuardsKeys.Any())
                    {
                        Logger.Info?.Trace("About to delete these cardholder groups : " + leftoverGuardsKeys.StringJoin(","));
                        var cmdRemove = DeleteCardholderGroups.Create(leftoverGuardsKeys, sync);
                        await requestSender.SendRequestAndWaitAsync(cmdRemove, cancellationToken);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from the guard query, the partial configure or the delete lands
                // here, including a duplicate-key error. The stage then falls back to the full
                // sync, which resends every group.
                Logger.Info?.Trace(e, "Couldn't aquire cardholder group guards");
                forceFullSync = true;
            }
        }
        else
        {
            // Without the capability or the feature flag, the whole list is sent.
            forceFullSync = true;
        }

        if (forceFullSync)
        {
            if (chGroups.Any())
            {
                Logger.Debug?.Trace("About to synchronize cardholder groups");

                // The full path sends every group in one request, and nothing on the unit is
                // explicitly deleted here.
                await requestSender.SendRequestAndWaitAsync(ConfigureCardholderGroup.Create(chGroups, sync), cancellationToken);
                Logger.Debug?.Trace("Cardholder groups synchronization has succeeded");
            }
            else
            {
                Logger.Debug?.Trace("No groups to synchronize");
            }
        }
    }
}
