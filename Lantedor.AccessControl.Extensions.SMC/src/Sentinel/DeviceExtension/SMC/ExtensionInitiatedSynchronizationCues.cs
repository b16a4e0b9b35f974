/*
 * Turns bursts of datastore proxy entity updates into at most one offline synchronization request
 * per processing run. OnProxyEntityInvalidated hands each grouped batch to a hysteresis component,
 * whose batchTransform merges it into one dictionary of update lists keyed by entity type. The
 * component later passes that dictionary to the processChanges lambda. The lambda checks each
 * entity type's updates for particular ValidFlags bits, often narrowed by
 * IMonitoredEntitiesStrategy to entities tied to the current unit or role, and ORs the matching
 * OfflineSynchronizationOperationType flags together. If any flag was set, it awaits the injected
 * request delegate once with the combined value.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System;
    using System.Collections.Immutable;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using Lantedor.AccessControl.Extensions.Talrorix;
    using Lantedor.AccessControl.Tools;
    using Lantedor.Diagnostics.Logging;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.AccessControl.Core.Interfaces;
    using Lantedor.Sentinel.Common.Config;
    using Lantedor.AccessControl.Common.Tools;
    using Lantedor.AccessControl.Extensions.Talrorix.Configuration;
    using Lantedor.AccessControl.Utils;

    /// <summary>
    ///     Hanlde the digestion of the proxy updates (<see cref="EntityUpdateData" />) to determine if extension-fault cues
    ///     should be issued
    /// </summary>
    public class ExtensionInitiatedSynchronizationCues : IDisposable
    {
        private readonly ILogger                                                   Logger;
        private readonly IDatastoreProxy                                           Proxy;
        private readonly IMonitoredEntitiesStrategy                                MonitoredEntitiesStrategy;
        /// <summary>
        /// Checked only at the start of each processing run, so a run already past that check
        /// finishes and may still request a sync; the token is not handed to the request delegate.
        /// </summary>
        private readonly CancellationToken                                         m_cancellationToken;
        private readonly IThreadPool                                               m_threadPool;
        private readonly ITalrorixConfigurationProvider                            m_configuration;
        /// <summary>
        /// Receives a reason text and the OR-combined operation flags; it is awaited at most once
        /// per processing run, and only when at least one flag was set.
        /// </summary>
        private readonly Func<string, OfflineSynchronizationOperationType, Task>               RequestOfflineSynchronizationAsync;
        private readonly ICustomFieldToSynchronizePolicy                           CustomFieldsToSyncStrategy;
        /// <summary>
        /// Buffers incoming batches; its unit of work is the merged per-entity-type dictionary
        /// built by batchTransform, starting from an empty dictionary.
        /// </summary>
        private readonly ActionHysteresisComponent<EntityUpdatesGroupedBatch, ImmutableDictionary<EntityType, ImmutableList<EntityUpdateData>>> m_messageHysteresis;

        public void Dispose()
        {
            // Disposing the hysteresis component is the only cleanup here; the injected proxy,
            // logger and thread pool are not disposed.
            this.m_messageHysteresis.Dispose();
        }
        
        /// <summary>
        /// Logs the reason with the flag being added, then returns the bitwise union, so adding a
        /// flag that is already present leaves the value unchanged. Example: starting from NotSet,
        /// adding DoorTable and then InputTable yields DoorTable | InputTable. The trace runs only
        /// when the logger's Debug channel is non-null.
        /// </summary>
        private OfflineSynchronizationOperationType AddToRequestOfflineSync(string message, OfflineSynchronizationOperationType typeToAdd, OfflineSynchronizationOperationType type)
        {
            this.Logger.Debug?.Trace($"{message}: {typeToAdd}");
            return type | typeToAdd;
        }

        public ExtensionInitiatedSynchronizationCues(ILogger logger, IDatastoreProxy proxy, Func<string, OfflineSynchronizationOperationType, Task> requestOfflineSynchronization, ICustomFieldToSynchronizePolicy CustomFieldsToSyncStrategy, IMonitoredEntitiesStrategy OwnedEntitiesStrategy, CancellationToken cancellationToken, IThreadPool threadPool, ITalrorixConfigurationProvider talrorixConfigurationProvider)
        {
            this.Logger                        = logger;
            this.Proxy                         = proxy;
            this.MonitoredEntitiesStrategy     = OwnedEntitiesStrategy;
            this.RequestOfflineSynchronizationAsync = requestOfflineSynchronization;
            this.m_cancellationToken           = cancellationToken;
            this.CustomFieldsToSyncStrategy    = CustomFieldsToSyncStrategy;
            this.m_threadPool                  = threadPool;
            this.m_configuration               = talrorixConfigurationProvider;
            // The timing arguments are passed straight to the component; processChanges receives
            // the merged dictionary, and batchTransform folds each new batch into it.
            this.m_messageHysteresis = new ActionHysteresisComponent<EntityUpdatesGroupedBatch, ImmutableDictionary<EntityType, ImmutableList<EntityUpdateData>>>("ExtensionInitiatedSynchronizationCuesSignalHysteresis", this.Logger, processChanges: async (allUpdates) =>
            {
                if (m_cancellationToken.IsCancellationRequested)
                    return;

                var offlineSyncType = OfflineSynchronizationOperationType.NotSet;
                // Lazy so the policy is only queried when custom field changes are not ignored and
                // the custom fields section is reached.
                var customFieldsEntityTypes = new Lazy<ImmutableHashSet<EntityType>>(() => CustomFieldsToSyncStrategy.EntityTypesWithCustomFieldsToSync.ToImmutableHashSet());


                // Any exception in the checks below, such as a failed entity lookup, jumps to the
                // catch, so flags gathered so far are dropped and no request is sent for this run.
                try
                {

                    //  >_ Door behaviors
                    if (allUpdates.TryGetValue(EntityType.Door, out var doorUpdates) && doorUpdates.Any(update => update.UpdateType == UpdateType.Modified && update.ValidFlag.HasFlag(ValidFlags.Data16) && MonitoredEntitiesStrategy.IsMonitored(EntityType.Door, update.EntityGuid)))
                    {
                        // Only modified doors carrying Data16 that the strategy reports as
                        // monitored count here; other update types never trigger this flag.
                        offlineSyncType = AddToRequestOfflineSync("Door behavior change detected", OfflineSynchronizationOperationType.DoorTable, offlineSyncType);
                    }

                    //  >_ Input specific
                    if (allUpdates.TryGetValue(EntityType.Device, out var deviceUpdates))
                    {
                        foreach (var update in deviceUpdates)
                        {
                            var validFlag = update.ValidFlag;
                            if (update.UpdateType == UpdateType.Modified && validFlag.HasFlag(ValidFlags.Data1) && MonitoredEntitiesStrategy.IsMonitored(EntityType.Device, update.EntityGuid))
                            {
                                // The device is read back from the proxy to inspect its access
                                // points and its type; if the lookup yields null, the dereference
                                // below throws into the catch.
                                IBODevice entity = Proxy.EntityManager.GetEntity<IBODevice>(update.EntityGuid);
                                //  >_ Readers
                                foreach (var ap in entity.AccessPoint)
                                {
                                    if (Proxy.EntityManager.GetEntity<IBOAccessPoint>(ap).AccessPointType == AccessPointType.Reader)
                                    {
                                        // One reader is enough, so the break stops scanning the
                                        // remaining access points, while the input check below
                                        // still runs for this device.
                                        offlineSyncType = AddToRequestOfflineSync("Associated reader's specific table change detected", OfflineSynchronizationOperationType.DoorTable, offlineSyncType);
                                        break;
                                    }
                                }
                                //  >_ Inputs
                                if (entity.DeviceType == DeviceType.Input)
                                {
                                    offlineSyncType = AddToRequestOfflineSync("Input specific table change detected", OfflineSynchronizationOperationType.InputTable, offlineSyncType);
                                    // Nothing else remains to check for this device, so the loop
                                    // moves on to the next device in the batch.
                                    continue;
                                }
                            }
                        }
                    }

                    // Local cardholder Group
                    if(allUpdates.TryGetValue(EntityType.CardholderGroup, out var Cardholdergroup))
                    {
                        //  >_ Group specific
                        if (Cardholdergroup.Any(update => update.ValidFlag.HasFlag(ValidFlags.Data1)))
                        {
                            // Unlike the door and device checks, any update type with Data1 counts
                            // here and monitoring is not consulted.
                            offlineSyncType = AddToRequestOfflineSync("Group specific table change detected", OfflineSynchronizationOperationType.GroupTable, offlineSyncType);
                        }


                        // Custom field changes on groups request a CardholderTable sync only when
                        // the configuration does not ignore them; the configuration is read again
                        // on each run.
                        if (m_configuration.Current.IgnoreCustomFieldsChanges == false)
                        {
                            if (Cardholdergroup.Any(update => update.UpdateType == UpdateType.Modified && update.ValidFlag.HasFlag(ValidFlags.Data15)))
                            {
                                offlineSyncType = AddToRequestOfflineSync("Cardholder group custom field changed", OfflineSynchronizationOperationType.CardholderTable, offlineSyncType);
                            }
                        }
                    }



                    //  >_ Interface modules 
                    if (allUpdates.TryGetValue(EntityType.InterfaceModule, out var interfaceModuleUpdates) && interfaceModuleUpdates.Where(update => update.ValidFlag.HasFlag(ValidFlags.Data1))
                                                                                                     .Select(x => x.EntityGuid)
                                                                                                     .Where(interfaceGuid => MonitoredEntitiesStrategy.IsMonitored(EntityType.InterfaceModule, interfaceGuid))
                                                                                                     .Any())
                    {
                        // The chain keeps only Data1 updates, maps them to GUIDs and keeps the
                        // monitored ones; Any stops at the first match.
                        offlineSyncType = AddToRequestOfflineSync("Interface module specific table change detected", OfflineSynchronizationOperationType.InterfaceModuleTable, offlineSyncType);
                    }

                    //  >_ Permission level
                    if (allUpdates.TryGetValue(EntityType.WeeklySchedule, out var weeklyScheduleUpdates) && weeklyScheduleUpdates.Any(update => update.ValidFlag.HasFlag(ValidFlags.Data23)))
                    {
                        // Weekly schedules are not filtered by update type or monitoring, so one
                        // Data23 update anywhere in the group is enough.
                        offlineSyncType = AddToRequestOfflineSync("Detected potential permission level change", OfflineSynchronizationOperationType.PermissionLevels, offlineSyncType);
                    }

                    //  >_ Intrusion Server specific
                    if (allUpdates.TryGetValue(EntityType.IntrusionArea, out var intrusionAreaUpdates) && intrusionAreaUpdates.Any(update => update.ValidFlag.HasFlag(ValidFlags.Data1) && update.UpdateType == UpdateType.Modified))
                    {
                        // Only Data1 updates are resolved to intrusion areas; areas without an
                        // intrusion unit are dropped, and the rest are mapped to their unit
                        // entities. The sequence is lazy, so these lookups run during the Any
                        // below and stop at the first match.
                        var affectedIctServers = ProxyHelpers.BOEntityOfType<IBOIntrusionArea>(intrusionAreaUpdates.Where(x => x != null && x.ValidFlag.HasFlag(ValidFlags.Data1)).Select(x => x.EntityGuid), this.Proxy, true)
                                                             .Where(x => x != null && x.IntrusionUnit != Guid.Empty)
                                                             .Select(x => this.Proxy.EntityManager.GetEntity<IBOIntrusionUnit>(x.IntrusionUnit));

                        // The null-conditional tolerates units the proxy cannot resolve; only
                        // units whose extension id equals the ICT constant count.
                        if (affectedIctServers.Any(x => x?.ExtensionId == Common.Config.Define.IntrusionExtensionGuids.ExtensionTypeICT))
                        {
                            // Three table flags are added together in one call, so a single log
                            // line covers all of them.
                            offlineSyncType = AddToRequestOfflineSync("ICT Intrusion area change detected", OfflineSynchronizationOperationType.ChangeIntrusionAreaTable | OfflineSynchronizationOperationType.ChangeScheduleTable | OfflineSynchronizationOperationType.DoorTable, offlineSyncType);
                        }
                    }

                    //  >_ Intrusion direction + access rule
                    if (allUpdates.TryGetValue(EntityType.AccessPoint, out var accessPointUpdates) && accessPointUpdates.Any(update => update.ValidFlag.HasFlag(ValidFlags.Data7)))
                    {
                        // Data7 updates are resolved to access points, and only intrusion panel
                        // area or relay points are kept.
                        var accessPointRuleChanges = ProxyHelpers.BOEntityOfType<IBOAccessPoint>(accessPointUpdates.Where(x => x != null && x.ValidFlag.HasFlag(ValidFlags.Data7)).Select(x => x.EntityGuid), this.Proxy, true)
                                                                .Where(x => x.AccessPointType == AccessPointType.IntrusionPanelArea || x.AccessPointType == AccessPointType.IntrusionPanelRelay);

                        foreach (var ap in accessPointRuleChanges)
                        {
                            // The parent group is looked up as an area; a missing area or one with
                            // no intrusion area is skipped, and the first qualifying one adds the
                            // flags and breaks.
                            var area = this.Proxy.EntityManager.GetEntity<IBOArea>(ap.GetParentAPG());
                            if (area != null && area.IntrusionArea != Guid.Empty)
                            {
                                offlineSyncType = AddToRequestOfflineSync("Detected intrusion direction or access rule change", OfflineSynchronizationOperationType.ChangeIntrusionAreaTable | OfflineSynchronizationOperationType.ChangeScheduleTable | OfflineSynchronizationOperationType.DoorTable, offlineSyncType);
                                break;
                            }
                        }
                    }

                    //  >_ Detect Zone Change
                    if (allUpdates.TryGetValue(EntityType.Area, out var areaUpdates) && areaUpdates.Any(update => update.ValidFlag.HasFlag(ValidFlags.Data6)))
                    {
                        // Any Data6 update on an area, monitored or not, requests DoorTable.
                        offlineSyncType = AddToRequestOfflineSync("Detected event 2 action change on a zone", OfflineSynchronizationOperationType.DoorTable, offlineSyncType);
                    }

                    //  >_ CardPlus specific
                    if (allUpdates.TryGetValue(EntityType.Server, out var serverUpdates) && serverUpdates.Any(update => update.ValidFlag.HasFlag(ValidFlags.Data8)))
                    {
                        // Once at least one server update carries Data8, every server update in
                        // the group is checked for monitoring, not only the Data8 ones; with the
                        // proxy strategy that means servers holding the configured role.
                        var affectedCardplus = serverUpdates.Select(x => x.EntityGuid)
                                                    .Where(serverGuid => MonitoredEntitiesStrategy.IsMonitored(EntityType.Server, serverGuid))
                                                     .Any();
                        if (affectedCardplus)
                        {
                            //CardPlus reloads from scratch
                            offlineSyncType = AddToRequestOfflineSync("Detected role servers configuration change", OfflineSynchronizationOperationType.NonNoOperation, offlineSyncType);
                        }
                    }

                    //  >_ Custom fields update
                    if (m_configuration.Current.IgnoreCustomFieldsChanges == false)
                    {
                        // Each entity type the policy lists is looked up in the merged batch; the
                        // first type with a Data15 update adds NonNoOperation, and the break skips
                        // the rest because further matches would add the same flag.
                        foreach (var customFieldsEntityType in customFieldsEntityTypes.Value)
                        {
                            if (allUpdates.TryGetValue(customFieldsEntityType, out var customFieldsValues))
                            {
                                if (customFieldsValues.Any(update => update.ValidFlag.HasFlag(ValidFlags.Data15)))
                                {
                                    offlineSyncType = AddToRequestOfflineSync($"Detected {customFieldsEntityType} custom field value change", OfflineSynchronizationOperationType.NonNoOperation, offlineSyncType);
                                    break;
                                }
                            }
                        }
                    }

                    //  >_ Custom field properties
                    if (allUpdates.TryGetValue(EntityType.CustomFieldDefinition, out var customFieldDefinitions))
                    {
                        // Custom field definitions with Data12 request NonNoOperation regardless
                        // of IgnoreCustomFieldsChanges, which only gates the value checks above.
                        if (customFieldDefinitions.Any(update => update.ValidFlag.HasFlag(ValidFlags.Data12)))
                        {
                            offlineSyncType = AddToRequestOfflineSync("Detected custom field property changed", OfflineSynchronizationOperationType.NonNoOperation, offlineSyncType);
                        }
                    }
                
                
                    // NotSet means no check matched, so batches with no relevant changes produce
                    // no request.
                    if (offlineSyncType != OfflineSynchronizationOperationType.NotSet)
                    {
                        await RequestOfflineSynchronizationAsync("Extension initiated sync requested", offlineSyncType);
                    }

                }
                catch (Exception ex)
                {
                    // The exception is logged as a warning and not rethrown to the hysteresis
                    // component.
                    this.Logger.TraceWarning(ex, "Crash handling updates: {0}", ex.Message);
                }
            }, intialUnitOfWork: ImmutableDictionary<EntityType, ImmutableList<EntityUpdateData>>.Empty, thresholdLatencyMs: TimeSpan.FromMilliseconds(1), partialResetLatencyMs: TimeSpan.FromMilliseconds(250), fullResetLatencyMs: TimeSpan.FromMilliseconds(500), timeGuardThreshold: TimeSpan.FromSeconds(5),
                 batchTransform: (dict, entry) =>
                 {
                     // Merges one incoming batch into the accumulated dictionary: lists for
                     // existing keys are appended to, and new keys get a fresh list. Example:
                     // {Door:[a]} plus {Door:[b], Device:[c]} gives {Door:[a,b], Device:[c]}.
                     // Duplicate updates are kept, which does not change the Any-based checks.
                     foreach (var kvp in entry.Changes)
                     {
                        if (dict.TryGetValue(kvp.Key, out var existing))
                            dict = dict.SetItem(kvp.Key, existing.AddRange(kvp.Value));
                        else
                            dict = dict.SetItem(kvp.Key, kvp.Value.ToImmutableList());
                     }
                     // The immutable dictionary is rebuilt rather than mutated, so the returned
                     // value replaces the previous unit of work.
                     return dict;
                 });
        }

        public void OnProxyEntityInvalidated(EntityUpdatesGroupedBatch allUpdates)
        {
            // This only hands the batch over; the checks and any sync request happen when the
            // component invokes processChanges.
            this.m_messageHysteresis.Act(allUpdates);
        }

        /// <summary>
        ///     Specify which entities we monitor and need to consider when building the update request.
        /// </summary>
        public interface IMonitoredEntitiesStrategy
        {
            /// <summary>
            /// Called from processChanges for Door, Device, InterfaceModule and Server only.
            /// </summary>
            bool IsMonitored(EntityType ty, Guid g);
        }

        /// <summary>
        /// Ties monitoring to the unit returned by the supplied delegate and, for servers, to the
        /// role GUID.
        /// </summary>
        public class ProxyUnitMonitoredEntitiesStrategy : IMonitoredEntitiesStrategy
        {
            private readonly IDatastoreProxy                m_proxy;
            private readonly System.Guid                    m_roleGuid;
            private readonly Func<System.Guid?> m_tryGetUnitGuid;

            public ProxyUnitMonitoredEntitiesStrategy(IDatastoreProxy proxy, Func<System.Guid?> tryGetUnitGuid, System.Guid roleGuid)
            {
                this.m_proxy          = proxy;
                this.m_tryGetUnitGuid = tryGetUnitGuid;
                this.m_roleGuid       = roleGuid;
            }

            public bool IsMonitored(EntityType ty, Guid g)
            {
                // The unit is fetched on every call, so a change in the delegate's answer takes
                // effect at once; with no unit, every entity reports unmonitored, servers
                // included.
                var mainUnit = this.m_tryGetUnitGuid();
                if (mainUnit == null)
                {
                    return false;
                }

                switch (ty)
                {
                    case EntityType.Door:
                        var door = this.m_proxy.EntityManager.GetEntity<IBODoor>(g);
                        // This is a lifted nullable comparison: a null door gives null, which does
                        // not equal the non-null unit, so the result is false rather than an
                        // exception.
                        if (door?.MainUnit == mainUnit)
                        {
                            return true;
                        }
                        // Otherwise, the door counts when the unit appears in its Units
                        // collection.
                        if (door != null && door.Units.Contains(mainUnit.Value))
                        {
                            return true;
                        }

                        return false;
                    case EntityType.Device:
                        // A device is monitored only when its physical parent is the unit; a
                        // missing device or missing parent yields false.
                        var onboardUnit = this.m_proxy.EntityManager.GetEntity<IBODevice>(g)?.PhysicalParent;
                        if (onboardUnit != null)
                        {
                            return onboardUnit == mainUnit.Value;
                        }
                        return false;

                    case EntityType.InterfaceModule:
                        // An interface module is monitored only when its Unit equals the current
                        // unit; an unresolved module yields false.
                        var interfaceUnit = this.m_proxy.EntityManager.GetEntity<IBOInterfaceModule>(g)?.Unit;
                        if (interfaceUnit != null)
                        {
                            return interfaceUnit == mainUnit.Value;
                        }
                        return false;
                    case EntityType.Server:
                        // Servers are matched by role rather than by unit; a server the proxy
                        // cannot resolve gives false through the null-coalescing operator.
                        return this.m_proxy.EntityManager.GetEntity<IBOServer>(g)?.Roles.Contains(this.m_roleGuid) ?? false;

                    default:
                        // Entity types without a case are passed to
                        // Developer.RaiseAttentionWithContext and report unmonitored.
                        Developer.RaiseAttentionWithContext(ty, "not supported"); return false;
                }
            }
        }
    }
}
