/*
 * Attaches entities to an area and detaches them. It also keeps a partition's membership in step
 * when one is given. The static AddChild and RemoveChild map each supported child type to the
 * matching IBOArea call. The overrides run that step and then update the target partition. When
 * the child is itself an area, ExpandChildrenForAdding or ExpandChildrenForRemoving first builds a
 * list of ids on a background task, and the whole list is applied to the partition while a waiting
 * dialog is shown. FillPrefetchQuery builds a staged prefetch query for access point group
 * children. SupportsAdd and SupportsCopy refuse the system configuration entity and otherwise
 * defer to the base relation.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Windows.Controls;

namespace Lantedor.Synergis.Windows.Data.EntityRelations;

/// <summary>
/// This class handles all hierarchical operations for areas.
/// </summary>
public sealed class AreaHierarchicalRelation : EntityRelation
{
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AreaHierarchicalRelation"/> class.
    /// </summary>
    /// <param name="workspace">Workspace</param>
    public AreaHierarchicalRelation(IWorkspace workspace)
        : base(workspace)
    {
        // Every type registered here has a matching case in both static switches below, so the
        // switches return false only for types this relation does not register.
        SupportedTypes.Add(EntityType.Area);
        SupportedTypes.Add(EntityType.Camera);
        SupportedTypes.Add(EntityType.CashRegister);
        SupportedTypes.Add(EntityType.Door);
        SupportedTypes.Add(EntityType.Elevator);
        SupportedTypes.Add(EntityType.Patroller);
        SupportedTypes.Add(EntityType.LprUnit);
        SupportedTypes.Add(EntityType.Zone);
        SupportedTypes.Add(EntityType.Sequence);
        SupportedTypes.Add(EntityType.IntrusionArea);
        SupportedTypes.Add(EntityType.AreaAlias);
        SupportedTypes.Add(EntityType.CashRegisterGroup);
        SupportedTypes.Add(EntityType.AccessPoint);
        SupportedTypes.Add(EntityType.CameraGroup);
        SupportedTypes.Add(EntityType.ZoneGroup);
        SupportedTypes.Add(EntityType.LprReaderGroup);
        SupportedTypes.Add(EntityType.PatrollerGroup);
    }
    #endregion

    #region Static Methods

    /// <summary>
    /// Adds an entity as a child of an area.
    /// </summary>
    /// <param name="area">Area to be modified.</param>
    /// <param name="child">Child to be added.</param>
    /// <returns>True if the entity is added as a child, false otherwise.</returns>
    public static bool AddChild(IBOArea area, IBOEntity child)
    {
        // A null area or child changes nothing and reports false. The override reaches this path
        // when the parent is not an IBOArea, because its "as" cast then yields null.
        if (area == null || child == null)
        {
            return false;
        }

        // Most types have a dedicated IBOArea add method. The alias and group types all share
        // AddHierarchicalChildren. The area is changed and true is returned as soon as the type
        // matches.
        switch (child.Type)
        {
            case EntityType.AccessPoint:
                area.AddAccessPoint(child.EntityGuid);
                return true;
            case EntityType.Area:
                area.AddArea(child.EntityGuid);
                return true;
            case EntityType.Camera:
                area.AddCamera(child.EntityGuid);
                return true;
            case EntityType.CashRegister:
                area.AddCashRegister(child.EntityGuid);
                return true;
            case EntityType.Door:
                area.AddDoor(child.EntityGuid);
                return true;
            case EntityType.Elevator:
                area.AddElevator(child.EntityGuid);
                return true;
            case EntityType.LprUnit:
                area.AddLprUnit(child.EntityGuid);
                return true;
            case EntityType.Patroller:
                area.AddPatroller(child.EntityGuid);
                return true;
            case EntityType.Zone:
                area.AddZone(child.EntityGuid);
                return true;
            case EntityType.Sequence:
                area.AddSequence(child.EntityGuid);
                return true;
            case EntityType.IntrusionArea:
                area.AddIntrusionArea(child.EntityGuid);
                return true;
            // AreaAlias and the five group types are added through the generic
            // hierarchical-children call rather than a typed one.
            case EntityType.AreaAlias:
                area.AddHierarchicalChildren(child.EntityGuid);
                return true;
            case EntityType.LprReaderGroup:
                area.AddHierarchicalChildren(child.EntityGuid);
                return true;
            case EntityType.CashRegisterGroup:
                area.AddHierarchicalChildren(child.EntityGuid);
                return true;
            case EntityType.CameraGroup:
                area.AddHierarchicalChildren(child.EntityGuid);
                return true;
            case EntityType.ZoneGroup:
                area.AddHierarchicalChildren(child.EntityGuid);
                return true;
            case EntityType.PatrollerGroup:
                area.AddHierarchicalChildren(child.EntityGuid);
                return true;
            // Any type without a case leaves the area untouched and returns false.
            default:
                return false;
        }
    }

    /// <summary>
    /// RemoveChild the specified child entity from the specified parent partition.
    /// </summary>
    /// <param name="area">The parent partition.</param>
    /// <param name="child">The child entity.</param>
    /// <returns>True if the relation successfully handles the removal, false otherwise.</returns>
    public static bool RemoveChild(IBOArea area, IBOEntity child)
    {
        // Mirrors the add guard: a null area or child removes nothing and reports false.
        if (area == null || child == null)
        {
            return false;
        }

        // Each case undoes the corresponding case in AddChild, so the two switches must keep the
        // same set of types and the same target lists.
        switch (child.Type)
        {
            case EntityType.AccessPoint:
                area.RemoveAccessPoint(child.EntityGuid);
                return true;
            case EntityType.Area:
                area.RemoveArea(child.EntityGuid);
                return true;
            case EntityType.Camera:
                area.RemoveCamera(child.EntityGuid);
                return true;
            case EntityType.CashRegister:
                area.RemoveCashRegister(child.EntityGuid);
                return true;
            case EntityType.Door:
                area.RemoveDoor(child.EntityGuid);
                return true;
            case EntityType.Elevator:
                area.RemoveElevator(child.EntityGuid);
                return true;
            case EntityType.LprUnit:
                area.RemoveLprUnit(child.EntityGuid);
                return true;
            case EntityType.Patroller:
                area.RemovePatroller(child.EntityGuid);
                return true;
            case EntityType.Zone:
                area.RemoveZone(child.EntityGuid);
                return true;
            case EntityType.Sequence:
                area.RemoveSequence(child.EntityGuid);
                return true;
            case EntityType.IntrusionArea:
                area.RemoveIntrusionArea(child.EntityGuid);
                return true;
            // The alias and group types are removed through RemoveHierarchicalChildren, matching
            // how AddChild stored them.
            case EntityType.AreaAlias:
                area.RemoveHierarchicalChildren(child.EntityGuid);
                return true;
            case EntityType.LprReaderGroup:
                area.RemoveHierarchicalChildren(child.EntityGuid);
                return true;
            case EntityType.CashRegisterGroup:
                area.RemoveHierarchicalChildren(child.EntityGuid);
                return true;
            case EntityType.CameraGroup:
                area.RemoveHierarchicalChildren(child.EntityGuid);
                return true;
            case EntityType.ZoneGroup:
                area.RemoveHierarchicalChildren(child.EntityGuid);
                return true;
            case EntityType.PatrollerGroup:
                area.RemoveHierarchicalChildren(child.EntityGuid);
                return true;
            // An unlisted type is not removed, and the caller sees false.
            default:
                return false;
        }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Adds the child to a parent entity.
    /// </summary>
    /// <param name="parent">The parent.</param>
    /// <param name="child">The child.</param>
    /// <param name="specificPartition">The specific partition.</param>
    /// <returns>
    ///   <c>true</c> if [add child] [the specified parent]; otherwise, <c>false</c>.
    /// </returns>
    public override bool AddChild(IBOEntity parent, IBOEntity child, IBOPartition specificPartition)
    {
        // The area link is made first. A parent that is not an area yields false here, but the
        // partition step below still runs.
        var success = AddChild(parent as IBOArea, child);

        // Partition membership is only touched when a target partition is given. Otherwise the
        // result is just the area step.
        if (specificPartition != null)
        {
            // An area child takes the list built by ExpandChildrenForAdding into the partition as
            // well, not only its own id.
            if (child is IBOArea)
            {
                // The dialog message comes from the language resources by numeric id.
                var waitingDlg = new EmoWaitingDlg(TLanguage.GetString(9324));
                // Captures the UI synchronization context so the continuations that touch the
                // dialog run on the UI thread. TaskScheduler.FromCurrentSynchronizationContext
                // throws if there is no current context, so this method must be called from the UI
                // thread.
                var uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
                // Expansion starts from the child's id with an empty second list and runs on a
                // thread pool task, off the UI thread.
                var expandChildrenTask = Task.Factory.StartNew(() => ExpandChildrenForAdding(Proxy, new List<Guid> { child.EntityGuid }, new List<Guid>()));
                // A failed expansion still ends the dialog wait.
                expandChildrenTask.ContinueWith(x =>
                    {
                        waitingDlg.IsWaiting = false;
                        waitingDlg.WaitingMessages.Clear();
                    }, CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, uiScheduler);
                // This continuation has no options, so it also runs after a faulted expansion. In
                // that case reading Result rethrows the task's exception, and the faulted-only
                // continuation above is what clears the dialog.
                expandChildrenTask.ContinueWith(x =>
                    {
                        var entitiesAndChildren = expandChildrenTask.Result;
                        // The child's own id is appended so the area itself joins the partition
                        // along with the ids returned by the expansion.
                        entitiesAndChildren.Add(child.EntityGuid);

                        // The partition update is a second background task against a one-element
                        // partition list holding the target partition.
                        var childrenAddTask = Task.Factory.StartNew(() => AddChildrenExpanded(Proxy, entitiesAndChildren, new List<IBOPartition> { specificPartition }));
                        childrenAddTask.ContinueWith(y =>
                            {
                                // A faulted add counts as false. The result is ORed in, so an
                                // earlier success from the area step is kept.
                                success |= !y.IsFaulted && y.Result;

                                if (waitingDlg != null)
                                {
                                    waitingDlg.IsWaiting = false;
                                    waitingDlg.WaitingMessages.Clear();
                                }
                            }, uiScheduler);
                    });

                // The tasks are started before the dialog is shown. The UI-thread continuations
                // that reset IsWaiting can therefore run while the dialog is being displayed.
                waitingDlg.Owner = Workspace.ActiveMonitor.Window;
                waitingDlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                waitingDlg.ShowDialogIfNeeded();
            }
            else
            {
                // A non-area child needs no expansion and is added to the partition directly. Its
                // result is ORed into the area result.
                success |= specificPartition.AddChild(child.EntityGuid);
            }
        }

        // The value is read now, so it includes the partition result only if the UI continuation
        // that sets it has already run.
        return success;
    }

    /// <summary>
    /// Requests additionnal information during data prefetching.
    /// </summary>
    /// <param name="query">The query object to alter.</param>
    /// <param name="child">Child entity sent to AddChild().</param>
    /// <param name="parent">Parent entity sent to AddChild().</param>
    /// <param name="queryId">The query identifier.</param>
    /// <remarks>
    ///   <para>The current query Id is always 0.</para>
    ///   <para>When the method is invoked, the query object is already populated with
    ///   the essential flags required for this.</para>
    /// </remarks>
    public override void FillPrefetchQuery(EntityGuidQuery query, IBOEntity child, IBOEntity parent, int queryId)
    {
        // The area is optional here. Stages that need it skip their area queries when the parent
        // is not an area.
        var area = parent as IBOArea;
        // Only access point group children add to the query. Any other child returns with the
        // query unchanged.
        if (child is not IBOAccessPointGroup group) return;

        // Each stage reads data requested by earlier ones; for example, stage 3 loads from the
        // entity manager the access points that stage 2 queried. A queryId outside 0 to 3 adds
        // nothing.
        switch (queryId)
        {
            case 0:
                // Stage 0 loads the group itself, including custom fields, plus the parent area
                // with valid flags only.
                query.AddQuery(group.EntityGuid, group.Type, ValidFlags.ValidFlagsOnly | ValidFlags.IncludeCustomFields);
                if (area != null)
                {
                    query.AddQuery(area.EntityGuid, EntityType.Area, ValidFlags.ValidFlagsOnly);
                }
                break;
            case 1:
                // Stage 1 requests the group's children with area and gateway flags and business
                // object data. It requests the area's children as names only, under the
                // AccessPoint type.
                foreach (var id in group.Children)
                {
                    query.AddQuery(id, EntityType.AccessPoint, ValidFlags.AreaInGatewayIn | ValidFlags.EntityTypeBusinessObject | ValidFlags.NamesOnly);
                }

                if (area != null)
                {
                    foreach (var id in area.Children)
                    {
                        query.AddQuery(id, EntityType.AccessPoint, ValidFlags.NamesOnly);
                    }
                }
                break;
            case 2:
                if (area != null)
                {
                    // Stage 2 requests the area's in, out and captive access points. Each one
                    // equal to Guid.Empty is skipped, so an area with none of them set adds
                    // nothing in this stage.
                    var id = area.AccessPointIn;
                    if (id != Guid.Empty)
                    {
                        query.AddQuery(id, EntityType.AccessPoint, ValidFlags.ValidFlagsOnly);
                    }
                    id = area.AccessPointOut;
                    if (id != Guid.Empty)
                    {
                        query.AddQuery(id, EntityType.AccessPoint, ValidFlags.ValidFlagsOnly);
                    }
                    id = area.AccessPointCaptive;
                    if (id != Guid.Empty)
                    {
                        query.AddQuery(id, EntityType.AccessPoint, ValidFlags.ValidFlagsOnly);
                    }
                }
                break;
            case 3:
                if (area != null)
                {
                    // Access Point In
                    var accessPoint = Proxy.EntityManager.GetEntity<IBOAccessPoint>(area.AccessPointIn);
                    // A null result adds nothing for this access point. The out and captive
                    // lookups below follow the same pattern.
                    if (accessPoint != null)
                    {
                        foreach (var id in accessPoint.Children)
                        {
                            query.AddQuery(id, EntityType.AccessPoint, ValidFlags.NamesOnly);
                        }

                    }
                    // Access Point Out
                    accessPoint = Proxy.EntityManager.GetEntity<IBOAccessPoint>(area.AccessPointOut);
                    if (accessPoint != null)
                    {
                        foreach (var id in accessPoint.Children)
                        {
                            query.AddQuery(id, EntityType.AccessPoint, ValidFlags.NamesOnly);
                        }

                    }
                    // Access Point Captive
                    accessPoint = Proxy.EntityManager.GetEntity<IBOAccessPoint>(area.AccessPointCaptive);
                    if (accessPoint != null)
                    {
                        foreach (var id in accessPoint.Children)
                        {
                            query.AddQuery(id, EntityType.AccessPoint, ValidFlags.NamesOnly);
                        }

                    }
                }
                break;
        }
    }

    /// <summary>
    /// RemoveChild the specified child entity from the specified parent partition.
    /// </summary>
    /// <param name="parent">The parent partition.</param>
    /// <param name="child">The child entity.</param>
    /// <param name="newParent">The new parent partition.</param>
    /// <param name="specificPartition">The specific partition.</param>
    /// <param name="newSpecificPartition">The new specific partition.</param>
    /// <param name="processChildren">if set to <c>true</c> [process children].</param>
    /// <returns>
    /// True if the child specified has been successfully deleted from the parent, false otherwise.
    /// </returns>
    public override bool RemoveChild(IBOEntity parent, IBOEntity child, IBOEntity newParent, IBOPartition specificPartition, IBOPartition newSpecificPartition, bool processChildren)
    {
        // Starts false, so the result is true only if the area step or the partition step reports
        // a change.
        var success = false;
        // When the new parent is the same entity as the old one, the area link is left in place.
        // For example, a move within one area only touches the partition membership below.
        if (newParent == null || parent.EntityGuid != newParent.EntityGuid)
        {
            // A parent that is not an area gives false here, and the partition step is still
            // attempted.
            success |= RemoveChild(parent as IBOArea, child);
        }

        if (specificPartition != null)
        {
            // The partition step is skipped when the child stays in the same partition. The GUID
            // comparison treats the same partition entity as no move.
            if (newSpecificPartition == null || specificPartition.EntityGuid != newSpecificPartition.EntityGuid)
            {
                // An area child removes its expanded list from the partition as well, mirroring
                // the add path.
                if (child is IBOArea)
                {
                    // The dialog message is looked up by resource id, like the add path.
                    var waitingDlg = new EmoWaitingDlg(TLanguage.GetString(9327));
                    var uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
                    // The expansion runs on a thread pool task, starting from the child's id with
                    // an empty second list.
                    var expandChildrenTask = Task.Factory.StartNew(() => ExpandChildrenForRemoving(Proxy, new List<Guid> { child.EntityGuid }, new List<Guid>()));
                    // A failed expansion still ends the dialog wait.
                    expandChildrenTask.ContinueWith(x =>
                        {
                            waitingDlg.IsWaiting = false;
                            waitingDlg.WaitingMessages.Clear();
                        }, CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, uiScheduler);
                    expandChildrenTask.ContinueWith(x =>
                        {
                            // The HashSet keeps the child's id once even if the expansion also
                            // returns it. A duplicated id in the result is likewise applied only
                            // once.
                            var entitiesAndChildren = new HashSet<Guid> { child.EntityGuid };

                            foreach (var id in expandChildrenTask.Result)
                            {
                                entitiesAndChildren.Add(id);
                            }

                            // The removal runs on a second background task against a one-element
                            // partition list holding the source partition.
                            var childrenRemoveTask = Task.Factory.StartNew(() => RemoveChildrenExpanded(Proxy, entitiesAndChildren, new List<IBOPartition> { specificPartition }));
                            childrenRemoveTask.ContinueWith(y =>
                                {
                                    // A faulted removal counts as false and does not clear a
                                    // success already recorded by the area step.
                                    success |= !y.IsFaulted && y.Result;

                                    if (waitingDlg != null)
                                    {
                                        waitingDlg.IsWaiting = false;
                                        waitingDlg.WaitingMessages.Clear();
                                    }
                                }, uiScheduler);
                        });

                    // The dialog is shown after both tasks are queued, and the UI-thread
                    // continuations reset IsWaiting to end the wait.
                    waitingDlg.Owner = Workspace.ActiveMonitor.Window;
                    waitingDlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    waitingDlg.ShowDialogIfNeeded();
                }
                else
                {
                    // A non-area child is removed from the partition directly, with no expansion.
                    success |= specificPartition.RemoveChild(child.EntityGuid);
                }
            }
        }

        return success;
    }

    /// <summary>
    /// Queries the add modification is supported for the specified child.
    /// </summary>
    /// <param name="parent">Parent of the child.</param>
    /// <param name="child">The child.</param>
    /// <param name="sourceParent">The source parent.</param>
    /// <param name="specificPartition">The specific partition.</param>
    /// <param name="insufficientPrivilege">True if the add fails because of insufficient privileges.</param>
    /// <returns>
    /// True if add operation is supported, false otherwise.
    /// </returns>
    public override bool SupportsAdd(IBOEntity parent, IBOEntity child, IBOEntity sourceParent, Guid? specificPartition, out bool insufficientPrivilege)
    {
        // Set before the early return, so refusing the system configuration entity never reports a
        // privilege problem.
        insufficientPrivilege = false;
        // The system configuration entity can never be placed under an area, whatever the base
        // relation would allow.
        if (child.EntityGuid == Lantedor.Synergis.Common.Guids.SystemConfiguration)
        {
            return false;
        }

        // For every other child, both the answer and the privilege flag come from the base
        // relation.
        var canAdd = base.SupportsAdd(parent, child, sourceParent, specificPartition, out insufficientPrivilege);

        return canAdd;
    }

    /// <summary>
    /// Queries the copy operation is supported for the specified child.
    /// </summary>
    /// <param name="parent">The new parent.</param>
    /// <param name="child">The  child to copy.</param>
    /// <param name="specificParentPartition">The new specific parent partition</param>
    /// <returns>
    /// True if the copy is supported, otherwise false.
    /// </returns>
    public override bool SupportsCopy(IBOEntity parent, IBOEntity child, Guid specificParentPartition)
    {
        // Copy applies the same exclusion as SupportsAdd. The system configuration entity is
        // refused before the base check runs.
        if (child.EntityGuid == Lantedor.Synergis.Common.Guids.SystemConfiguration)
        {
            return false;
        }

        return base.SupportsCopy(parent, child, specificParentPartition);
    }

    #endregion
}
