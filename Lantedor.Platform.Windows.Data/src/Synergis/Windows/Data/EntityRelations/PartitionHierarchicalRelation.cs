/*
 * Decides which entities may join or leave a partition, and writes those membership changes onto
 * partition entities. The constructor fills SupportedTypes, which AddChild, RemoveChild and
 * SupportsAdd all check. The Supports methods and HasAccess decide whether an operation is
 * allowed, using shared and synchronised flags, reserved system GUIDs, the
 * EditPartitionMemberships privilege and per-entity access levels. AddChild and RemoveChild update
 * the parent partition synchronously. When asked to process children of areas, intrusion units or
 * roles, they then run expansion and bulk membership updates on background tasks while a waiting
 * dialog is shown. RemoveChild and both Supports checks treat the system configuration entity as
 * the root partition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Common.Extensions;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.Interfaces.Privileges;
using Lantedor.Sentinel.DSProxy;
using Lantedor.Sentinel.DSProxy.Helpers;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Windows.Controls;

namespace Lantedor.Synergis.Windows.Data.EntityRelations
{
    /// <summary>
    /// Relation between a partition and its members; Proxy, Workspace and SupportedTypes come from
    /// the EntityRelation base.
    /// </summary>
    public sealed class PartitionHierarchicalRelation : EntityRelation
    {
        public PartitionHierarchicalRelation(IWorkspace workspace)
            : base(workspace)
        {
            // Only the types listed here can become partition members. Any other type makes
            // AddChild, RemoveChild and SupportsAdd return false, so a new entity type must be
            // added here before it can be assigned to partitions.
            SupportedTypes.Add(EntityType.Area);
            SupportedTypes.Add(EntityType.AccessRule);
            SupportedTypes.Add(EntityType.Unit);
            SupportedTypes.Add(EntityType.Kiosk);
            SupportedTypes.Add(EntityType.MonitorGroup);
            SupportedTypes.Add(EntityType.CardholderGroup);
            SupportedTypes.Add(EntityType.Workstation);
            SupportedTypes.Add(EntityType.Alarm);
            SupportedTypes.Add(EntityType.ParkingRule);
            SupportedTypes.Add(EntityType.CameraSequence);
            SupportedTypes.Add(EntityType.ParkingZone);
            SupportedTypes.Add(EntityType.AccessPoint);
            SupportedTypes.Add(EntityType.Route);
            SupportedTypes.Add(EntityType.Door);
            SupportedTypes.Add(EntityType.Cardholder);
            SupportedTypes.Add(EntityType.Elevator);
            SupportedTypes.Add(EntityType.Credential);
            SupportedTypes.Add(EntityType.DeviceGroup);
            SupportedTypes.Add(EntityType.Camera);
            SupportedTypes.Add(EntityType.Macro);
            SupportedTypes.Add(EntityType.AnalogMonitor);
            SupportedTypes.Add(EntityType.TilePlugin);
            SupportedTypes.Add(EntityType.Map);
            SupportedTypes.Add(EntityType.MobileApplication);
            SupportedTypes.Add(EntityType.Permit);
            SupportedTypes.Add(EntityType.IntrusionArea);
            SupportedTypes.Add(EntityType.PrivilegeTemplate);
            SupportedTypes.Add(EntityType.Asset);
            SupportedTypes.Add(EntityType.ReportTemplate);
            SupportedTypes.Add(EntityType.BadgeTemplate);
            SupportedTypes.Add(EntityType.IntrusionUnit);
            SupportedTypes.Add(EntityType.Zone);
            SupportedTypes.Add(EntityType.Visitor);
            SupportedTypes.Add(EntityType.PermitRestriction);
            SupportedTypes.Add(EntityType.UserTask);
            SupportedTypes.Add(EntityType.CustomEntity);
            SupportedTypes.Add(EntityType.Server);
            // Partition is a member type itself, which lets partitions nest; SupportsAdd and
            // SupportsRemove add shared-flag rules for it.
            SupportedTypes.Add(EntityType.Partition);
            SupportedTypes.Add(EntityType.OutputRelay);
            SupportedTypes.Add(EntityType.ThreatLevel);
            SupportedTypes.Add(EntityType.Role);
            SupportedTypes.Add(EntityType.Hotlist);
            SupportedTypes.Add(EntityType.Schedule);
            SupportedTypes.Add(EntityType.LprRule);
            SupportedTypes.Add(EntityType.OvertimeRule);
            SupportedTypes.Add(EntityType.TransferGroup);
            SupportedTypes.Add(EntityType.ParkingFacility);
            SupportedTypes.Add(EntityType.Device);
            SupportedTypes.Add(EntityType.Mission);
            SupportedTypes.Add(EntityType.UserGroup);
            SupportedTypes.Add(EntityType.User);
            SupportedTypes.Add(EntityType.TileLayout);
            SupportedTypes.Add(EntityType.CashRegister);
            SupportedTypes.Add(EntityType.Patroller);
            SupportedTypes.Add(EntityType.ScheduledTask);
            SupportedTypes.Add(EntityType.EntityBundle);
            SupportedTypes.Add(EntityType.LicensePlateWatchList);
        }

        /// <summary>
        /// Returns false when parent is not a partition or the child type is unsupported. Otherwise
        /// it returns true as soon as the direct membership and prefetched dependents are written;
        /// the optional background step runs afterwards and its outcome does not change the return
        /// value.
        /// </summary>
        public override bool AddChild(IBOEntity parent, IBOEntity child, IBOPartition specificPartition, bool processChildren)
        {
            var parentAsPartition = parent as IBOPartition;
            if (parentAsPartition == null)
                return false;

            if (SupportedTypes.Contains(child.Type))
            {
                //-- If the child is an area sourced from a federated directory, we need to add its owning role instead.
                var childAsArea = child as IBOArea;
                // If the master role cannot be loaded as a valid entity, the area itself is added
                // instead of its role.
                if (childAsArea != null && childAsArea.IsFederatedDirectory)
                {
                    var role = Proxy.EntityManager.GetEntity<IBORole>(child.Owners.MasterRole, EntityType.Role, ValidFlags.Valid);
                    if (role != null)
                    {
                        child = role;
                    }
                }
                // add before pre-fetch to try to avoid conflicts
                parent.AddChild(child.EntityGuid);

                // The prefetch yields further GUIDs tied to the child, and each one also joins the
                // partition, so the child brings these dependents even when processChildren is
                // false.
                var addChildrenGuids = EntityRelation.PrefetchAndCompleteExpand(Proxy, new List<Guid> { child.EntityGuid });
                addChildrenGuids.ForEach(e => parent.AddChild(e));

                // Only areas, intrusion units and qualifying roles fill these lists; every other
                // type leaves them empty and skips the background step.
                if (processChildren)
                {
                    var areas = new List<Guid>();
                    var devices = new List<Guid>();
                    var roles = new List<Guid>();
                    switch (child)
                    {
                        case IBOArea area:
                            areas.Add(child.EntityGuid);
                            break;

                        case IBOIntrusionUnit intrusionUnit:
                            // An intrusion unit contributes its intrusion areas for expansion, and
                            // its devices, which are added as they are without expansion.
                            areas.AddRange(intrusionUnit.IntrusionAreas);
                            devices.AddRange(intrusionUnit.Devices);
                            break;

                        case IBORole role:
                            // A role qualifies only when its RoleType is in
                            // RolesWithPartitionRelatedChildren; RemoveChild takes any role.
                            if (GlobalTypes.RolesWithPartitionRelatedChildren.Contains(role.RoleType))
                            {
                                roles.Add(child.EntityGuid);
                            }
                            break;
                    }

                        if (areas.Count > 0 || roles.Count > 0)
                        {
                            var waitingDlg = new EmoWaitingDlg(TLanguage.GetString(9324));
                            // FromCurrentSynchronizationContext throws InvalidOperationException
                            // on a thread with no synchronization context, so AddChild must be
                            // called on the UI thread whenever this branch is reached.
                            var uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
                            // Expansion runs off the UI thread. Its continuation is skipped if
                            // expansion faults; otherwise it merges the expanded GUIDs with the
                            // child and the devices and starts the bulk add.
                            Task.Factory.StartNew(() =>
                                                  {
                                                      return EntityRelation.ExpandChildrenForAdding(Proxy, areas, roles);
                                                  }).ContinueWith(task =>
                                                                   {
                                                                       var entitiesAndChildren = new List<System.Guid>();
                                                                       // A null expansion result is tolerated, so the child
                                                                       // and devices are still added; duplicates are kept
                                                                       // in this list, unlike the HashSet used in
                                                                       // RemoveChild.
                                                                       task.Result?.ForEach(c => entitiesAndChildren.Add(c));

                                                                       entitiesAndChildren.Add(child.EntityGuid);
                                                                       entitiesAndChildren.AddRange(devices);

                                                                       Task
                                                                           .Factory
                                                                           .StartNew(() =>
                                                                                     {
                                                                                         // Every GUID in the merged list is added to this one
                                                                                         // partition only.
                                                                                         return EntityRelation.AddChildrenExpanded(Proxy, entitiesAndChildren, new List<IBOPartition> { parentAsPartition });
                                                                                     })
                                                                           .ContinueWith(_ =>
                                                                                         {
                                                                                             // This continuation has no options, so it runs
                                                                                             // whether the bulk add succeeds or faults, and
                                                                                             // uiScheduler puts the dialog update on the thread
                                                                                             // that owns the dialog.
                                                                                             waitingDlg.IsWaiting = false;
                                                                                             waitingDlg.WaitingMessages.Clear();
                                                                                         }, uiScheduler);
                                                                   }, TaskContinuationOptions.NotOnFaulted)
                                                                   // A failed expansion cancels the step above; the dialog wait still ends.
                                                                   .ContinueWith(_ =>
                                                                                 {
                                                                                     waitingDlg.IsWaiting = false;
                                                                                     waitingDlg.WaitingMessages.Clear();
                                                                                 }, CancellationToken.None, TaskContinuationOptions.OnlyOnCanceled, uiScheduler);

                    // The dialog is positioned and shown only after both background chains are
                    // scheduled, so the work is already underway when it appears.
                    waitingDlg.Owner = Workspace.ActiveMonitor.Window;
                    waitingDlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                    waitingDlg.ShowDialogIfNeeded();
                }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Mirrors AddChild for removal. newParent and newSpecificPartition describe where the
        /// child is going, and the removal is refused with false when that destination keeps the
        /// child in this same partition. True is returned once the direct removal is written,
        /// whatever the background bulk removal later does.
        /// </summary>
        public override bool RemoveChild(IBOEntity parent, IBOEntity child, IBOEntity newParent, IBOPartition specificPartition, IBOPartition newSpecificPartition, bool processChildren)
        {
            // If the root partition cannot be fetched, parent becomes null, the cast below yields
            // null and false is returned.
            if (parent != null && parent.EntityGuid == Guids.SystemConfiguration)
            {
                parent = Proxy.EntityManager.GetEntity<IBOPartition>(Guids.RootPartition);
            }

            var parentAsPartition = parent as IBOPartition;
            if (parentAsPartition == null)
                return false;

            if (newSpecificPartition == null)
            {
                // Moving under a non-partition parent that already belongs to this partition keeps
                // the child in it. Example: with parent P and newParent an area whose Partitions
                // list contains P, false is returned and P keeps the child.
                if (newParent != null && newParent.Type != EntityType.Partition && newParent.Partitions.Contains(parent.EntityGuid))
                    return false;
            }
            else if (parent.EntityGuid == newSpecificPartition.EntityGuid)
            {
                // An explicit destination equal to this partition means the membership does not
                // change.
                return false;
            }

            if (SupportedTypes.Contains(child.Type))
            {
                //-- If the child is an area sourced from a federated directory, we need to remove its owning role instead.
                var childAsArea = child as IBOArea;
                if (childAsArea != null && childAsArea.IsFederatedDirectory)
                {
                    var role = Proxy.EntityManager.GetEntity<IBORole>(child.Owners.MasterRole, EntityType.Role, ValidFlags.Valid);
                    if (role != null)
                    {
                        child = role;
                    }
                }
                // remove before pre-fetch to try to avoid conflicts
                parent.RemoveChild(child.EntityGuid);

                // The same prefetch used by AddChild finds the dependents to drop, so adding and
                // removing touch the same set of entities.
                var removeChildrenGuids = EntityRelation.PrefetchAndCompleteExpand(Proxy, new List<Guid> { child.EntityGuid });
                removeChildrenGuids.ForEach(e => parent.RemoveChild(e));

                if (processChildren)
                {
                    var areas = new List<Guid>();
                    var devices = new List<Guid>();
                    var roles = new List<Guid>();
                    switch (child)
                    {
                        case IBOArea area:
                            areas.Add(child.EntityGuid);
                            break;

                        case IBOIntrusionUnit intrusionUnit:
                            areas.AddRange(intrusionUnit.IntrusionAreas);
                            devices.AddRange(intrusionUnit.Devices);
                            break;

                        case IBORole role:
                            // Any role qualifies here, whatever its RoleType.
                            roles.Add(child.EntityGuid);
                            break;
                    }

                    if (areas.Count > 0 || roles.Count > 0)
                    {
                        var waitingDlg = new EmoWaitingDlg(TLanguage.GetString(9327));
                        var uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
                        Task.Factory.StartNew(() =>
                                              {
                                                  return EntityRelation.ExpandChildrenForRemoving(Proxy, areas, roles);
                                              }).ContinueWith(task =>
                                                               {
                                                                   // The HashSet with FairGuidComparer drops
                                                                   // duplicates, so a GUID that expansion also returns
                                                                   // for the child or a device is removed only once.
                                                                   var entitiesAndChildren = new HashSet<Guid>(FairGuidComparer.Default);

                                                                   var results = task.Result;
                                                                   if (results != null)
                                                                       results.ForEach(c => entitiesAndChildren.Add(c));

                                                                   entitiesAndChildren.Add(child.EntityGuid);
                                                                   devices.ForEach(d => entitiesAndChildren.Add(d));

                                                                   Task
                                                                       .Factory
                                                                       .StartNew(() =>
                                                                                 {
                                                                                     // Every collected GUID is removed from this one
                                                                                     // partition only, and the following continuation
                                                                                     // ends the dialog's wait on the UI thread whether
                                                                                     // this succeeds or faults.
                                                                                     return EntityRelation.RemoveChildrenExpanded(Proxy, entitiesAndChildren, new List<IBOPartition> { parentAsPartition });
                                                                                 })
                                                                       .ContinueWith(_ =>
                                                                                     {
                                                                                         waitingDlg.IsWaiting = false;
                                                                                         waitingDlg.WaitingMessages.Clear();
                                                                                     }, uiScheduler);
                                                               }, TaskContinuationOptions.NotOnFaulted)
                                                               // A failed expansion cancels the step above; the dialog wait still ends.
                                                               .ContinueWith(_ =>
                                                                             {
                                                                                 waitingDlg.IsWaiting = false;
                                                                                 waitingDlg.WaitingMessages.Clear();
                                                                             }, CancellationToken.None, TaskContinuationOptions.OnlyOnCanceled, uiScheduler);

                        waitingDlg.Owner = Workspace.ActiveMonitor.Window;
                        waitingDlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        waitingDlg.ShowDialogIfNeeded();
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Works through a chain of early exits. The structural rules on nulls, shared and
        /// synchronised flags, the system partition and SupportedTypes come first, so even
        /// EditPartitionMemberships cannot bypass them. With that privilege the answer is true;
        /// without it, HasAccess and then Manage access on the child decide.
        /// </summary>
        public override bool SupportsAdd(IBOEntity parent, IBOEntity child, IBOEntity sourceParent, Guid? specificPartition, out bool insufficientPrivilege)
        {
            insufficientPrivilege = false;

            if (parent == null)
                return false;

            if (parent.EntityGuid == Guids.SystemConfiguration)
            {
                var rootPartition = Proxy.EntityManager.GetEntity<IBOPartition>(Guids.RootPartition);
                if (rootPartition == null)
                    return false;

                parent = rootPartition;
            }

            if (child == null)
                return false;

            // A shared partition can go only into a shared parent. Example: shared partition S
            // into non-shared P gives false; into shared Q it goes on to the next check.
            if (child.Shared && child.Type == EntityType.Partition && !parent.Shared)
                return false;

            // A shared parent also needs PartitionHelper to accept this particular child.
            if (parent.Shared && !PartitionHelper.SupportsSharedPartition(Proxy, child))
                return false;

            // The system partition can neither be placed under anything nor, two checks below,
            // receive members, and a synchronised parent accepts no additions.
            if (child.EntityGuid == Guids.SystemPartition)
                return false;

            if (parent.Synchronised)
                return false;

            if (parent.EntityGuid == Guids.SystemPartition)
                return false;

            if (!SupportedTypes.Contains(child.Type))
                return false;

            PrivilegeInfo privEditPartition = Proxy.SecurityManager.GetPrivilegeInfo(Privilege.EditPartitionMemberships);
            if (privEditPartition.IsGranted)
                return true;

            // Without the privilege, HasAccess requires Use on the child, and on the parent when
            // the child is a partition; Manage on the child is checked only after that passes.
            if (!HasAccess(parent, child))
                return false;

            // True means the user holds at least Manage access on the child, and that becomes the
            // result.
            bool sufficientRights = Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel.Manage, child.EntityGuid);
            return sufficientRights;
        }

        /// <summary>
        /// Parent and child must both be non-null, because both are dereferenced at once. After the
        /// shared and access checks, the base rules make the final decision.
        /// </summary>
        public override bool SupportsRemove(IBOEntity parent, IBOEntity child)
        {
            if (parent.EntityGuid == Guids.SystemConfiguration)
            {
                var rootPartition = Proxy.EntityManager.GetEntity<IBOPartition>(Guids.RootPartition);
                if (rootPartition == null)
                    return false;

                parent = rootPartition;
            }

            // A partition cannot be taken out of a shared parent.
            if (parent.Shared && child.Type == EntityType.Partition)
                return false;

            PrivilegeInfo privEditPartition = Proxy.SecurityManager.GetPrivilegeInfo(Privilege.EditPartitionMemberships);
            // EditPartitionMemberships or at least View access on the child is enough here, a
            // lower bar than the Manage access SupportsAdd requires.
            if (!privEditPartition.IsGranted && !Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel.View, child.EntityGuid))
                return false;

            return base.SupportsRemove(parent, child);
        }

        /// <summary>
        /// Returns true at once when EditPartitionMemberships is granted. Otherwise the user needs
        /// Use access on the child and, for a partition child, on the parent too. Example: nesting
        /// partition A under B without the privilege needs Use on both A and B.
        /// </summary>
        protected override bool HasAccess(IBOEntity parent, IBOEntity child)
        {
            if (Proxy.SecurityManager.IsPrivilegeGranted(Privilege.EditPartitionMemberships))
                return true;

            if (child.Type == EntityType.Partition && !Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel.Use, parent.EntityGuid))
                return false;

            if (!Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel.Use, child.EntityGuid))
                return false;

            return true;
        }

        public override bool SupportsCopy(IBOEntity parent, IBOEntity child, Guid specificParentPartition)
        {
            // Neither the system partition nor any entity whose Partitions list contains it can be
            // copied; everything else goes to the base rules.
            if (child.EntityGuid == Guids.SystemPartition || child.Partitions.Contains(Guids.SystemPartition))
                return false;

            return base.SupportsCopy(parent, child, specificParentPartition);
        }
    }
}
