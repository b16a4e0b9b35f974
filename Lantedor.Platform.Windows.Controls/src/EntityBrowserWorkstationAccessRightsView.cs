using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Threading;
using Lantedor.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Entity browser view dedicated for member access rights selection.
    /// </summary>
    public class EntityBrowserWorkstationAccessRightsView : EntityBrowserAccessRightsView
    {
        /// <summary>
        /// Creates a item browser for the given new entity according to item browser type.
        /// </summary>
        /// <param name="entity">The inserted IDS entity.</param>
        /// <returns>
        /// The new created item browser.
        /// </returns>
        public override BrowserItem CreateBrowserItem(IBOEntity entity)
        {
            // Each inserted entity becomes a partition item bound to the privileged entity whose
            // access is being edited.
            return new WorkstationAccessRightPartitionBrowserItem(Workspace, Presenter, entity, PrivilegedEntity);
        }


        /// <summary>
        /// Determines whether the specific browser item is already unchecked because of its parents.
        /// </summary>
        /// <param name="item">The browser item to check.</param>
        /// <returns>
        ///   <c>True</c> if the specific browser item is unchecked by its parents; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsUncheckedByParent(BrowserItem item)
        {
            // With no parents the item is treated as having a checked parent, so it is not
            // unchecked by parent.
            var areAnyParentsChecked = true;
            var workstationAccessRightsBrowserItem = item as WorkstationAccessRightsBrowserItem;
            if (workstationAccessRightsBrowserItem == null)
            {
                // Items of other types are never considered unchecked by a parent.
                return false;
            }

            var boPartition = Proxy.EntityManager.GetEntity<IBOPartition>(workstationAccessRightsBrowserItem.Guid);
            var parentGuids = boPartition?.Partitions;

            if (parentGuids?.Count > 0)
            {
                // The item counts as unchecked by its parents only when none of its existing
                // parents grants the workstation access; missing parents are skipped.
                areAnyParentsChecked = parentGuids.Select(parentGuid => Proxy.EntityManager.GetEntity<IBOPartition>(parentGuid))
                    .Where(parent => parent != null).Select(parent => parent.GetPartitionInfoForWorkstation(PrivilegedEntity.EntityGuid))
                    .Any(partitionAccessInfo => partitionAccessInfo.HasAccess);
            }

            return !areAnyParentsChecked;
        }


        /// <summary>
        /// Updates the state of directory items and returns a set of all updated childrens.
        /// </summary>
        /// <param name="boPartition">The parent directory.</param>
        /// <param name="refreshedEntities">Guid set of already refreshed directories.</param>
        public override void UpdateTreeWith(IBOPartition boPartition, HashSet<Guid> refreshedEntities)
        {
            if (boPartition == null)
                return;

            // Recursion walks down to the leaves; only leaves push their access state upward, so
            // each parent is recomputed from the bottom.
            var children = boPartition.ChildPartitions;
            if (children.Count > 0)
            {
                // A child guid that resolves to no partition reaches the null check at the top of
                // the recursive call and is skipped.
                foreach (var child in children.Select(child => Proxy.EntityManager.GetEntity<IBOPartition>(child)))
                {
                    UpdateTreeWith(child, refreshedEntities);
                }
            }
            else
            {
                PartitionAccessInfo partitionAccessInfo = boPartition.GetPartitionInfoForWorkstation(PrivilegedEntity.EntityGuid);
                UpdateParentsWith(boPartition, refreshedEntities, partitionAccessInfo.HasAccess, false);
            }
        }


        /// <summary>
        /// Creates the root items.
        /// </summary>
        /// <returns></returns>
        protected override List<BrowserItem> CreateRootItems()
        {
            var items = new List<BrowserItem>();
            var system = Proxy.EntityManager.SystemConfiguration;
            // Without a system configuration no root exists and the tree stays empty.
            if (system == null)
            {
                return items;
            }

            // Add System configuration.
            items.Add(new WorkstationAccessRightRootPartitionBrowserItem(Workspace, Presenter, system, PrivilegedEntity));
            return items;
        }


        protected override BrowserItem GetRootItem(Guid entityGuid)
        {
            var rootItems = CreateRootItems();
            if (rootItems == null)
            {
                return null;
            }

            // The root partition guid maps to the system configuration root item.
            if (entityGuid == Guids.RootPartition)
            {
                return rootItems.FirstOrDefault(item => item is WorkstationAccessRightRootPartitionBrowserItem);
            }

            // A direct guid match is returned first; the system configuration guid is also
            // accepted for an item whose guid is the root partition.
            foreach (var root in rootItems.Where(rootItem => rootItem.Guid == entityGuid || (entityGuid == Guids.SystemConfiguration && rootItem.Guid == Guids.RootPartition)))
            {
                return root;
            }

            // Unknown guids fall back to the root item.
            return rootItems.FirstOrDefault(item => item is WorkstationAccessRightRootPartitionBrowserItem);
        }


        /// <summary>
        /// Fetches all partitions based on the current configuration
        /// and checks and stores any known partitions for the entity.
        /// </summary>
        protected override async Task<bool> FetchPartitions(CancellationToken ct)
        {
            // Asynchronously fetch all parent partition guids
            ct.ThrowIfCancellationRequested();
            var entityQuery = new EntityTypeQuery();
            entityQuery.QueryTypeData.Add(EntityType.Partition);
            // First step lists all partition guids; the second re-queries them by guid with
            // Visible and Viewable flags so they are loaded before access is checked.
            var queryResult = await Proxy.EntityManager.EntityQueryAsync(entityQuery).NoCapture();
            ct.ThrowIfCancellationRequested();

            if (queryResult is null)
            {
                return false;
            }

            // Add all found partitions to the member access map.
            var entityGuidQuery = new EntityGuidQuery();
            foreach (var guid in queryResult.Results)
            {
                entityGuidQuery.AddQuery(guid, EntityType.Partition, ValidFlags.Visible | ValidFlags.Viewable);
            }

            queryResult = await Proxy.EntityManager.EntityQueryAsync(entityGuidQuery).NoCapture();
            ct.ThrowIfCancellationRequested();

            if (queryResult is null)
            {
                return false;
            }

            // Partial checks are cleared only after both partition queries succeed, so an early
            // false return leaves the previous map in place.
            m_partiallyCheckedPartitions.Clear();

            // Asynchronously query for and apply partially selected menu items.
            var partitionAccessQuery = new PartitionWorkstationAccessQuery
            {
                AccessType = PartitionUserAccessQueryType.ExplicitPartitionOnly,
                Workstation = PrivilegedEntity.EntityGuid,
            };
            // Only partitions explicitly granted to this workstation are read; partial checks are
            // derived from them.
            queryResult = await Proxy.EntityManager.EntityQueryAsync(partitionAccessQuery).NoCapture();
            ct.ThrowIfCancellationRequested();
            FillKnownPartialChecks(new List<Guid>(queryResult.Results));
            // A copy is passed so the map does not share the list being rebuilt.
            SetPartialCheckMap(new List<Guid>(m_partiallyCheckedPartitions));

            ct.ThrowIfCancellationRequested();
            return true;
        }


        /// <summary>
        /// Updates the parents.
        /// </summary>
        /// <param name="boPartition">The bo partition.</param>
        /// <param name="refreshedEntities">The refreshed enitites.</param>
        /// <param name="isChecked">Indicates whether the user allows the access or not</param>
        /// <param name="partiallyChecked">A flag to indicate if we already know that the child nodes can be partially checked or not</param>
        protected override void UpdateParentsWith(IBOPartition boPartition, HashSet<Guid> refreshedEntities, bool isChecked, bool partiallyChecked)
        {
            if (boPartition == null)
                return;

            var parents = boPartition.Parents;

            foreach (var item in parents)
            {
                // Parents already refreshed are skipped, so a parent reached through several
                // children is updated once.
                if (!refreshedEntities.Contains(item))
                {
                    var partition = Proxy.EntityManager.GetEntity<IBOPartition>(item);
                    if (partition != null)
                    {
                        var accessInfo = partition.GetPartitionInfoForWorkstation(PrivilegedEntity.EntityGuid);
                        UpdatePartitionCheckState(partition, accessInfo, refreshedEntities, isChecked, partiallyChecked);
                    }
                }
            }
        }


        protected override void UpdatePartialCheckState(IBOPartition partition)
        {
            if (partition == null)
            {
                return;
            }

            var children = partition.ChildPartitions;
            // A leaf partition cannot be partially checked.
            if (children.Count <= 0)
            {
                return;
            }

            // Check if we need to update the partial check state.
            var parentAccessInfo = partition.GetPartitionInfoForWorkstation(PrivilegedEntity.EntityGuid);
            var hasAccess = parentAccessInfo.HasAccess;
            var wasPartiallyChecked = PartiallyCheckedPartitions.Contains(partition.EntityGuid);

            var isNowPartiallyChecked = false;
            foreach (var child in children)
            {
                var childPartition = Proxy.EntityManager.GetEntity<IBOPartition>(child);
                if (childPartition != null)
                {
                    // A partially checked child makes its parent partial too, with no further
                    // checks.
                    if (PartiallyCheckedPartitions.Contains(child))
                    {
                        isNowPartiallyChecked = true;
                        break;
                    }

                    var childAccessInfo = childPartition.GetPartitionInfoForWorkstation(PrivilegedEntity.EntityGuid);
                    // One child whose access differs from the parent's is enough to mark the
                    // parent partial; for example, parent granted and one child denied.
                    if (childAccessInfo.HasAccess != hasAccess)
                    {
                        isNowPartiallyChecked = true;
                        break;
                    }
                }
            }

            var needsUpdate = wasPartiallyChecked != isNowPartiallyChecked;
            // The item is redrawn only when the partial state actually changes.
            if (!needsUpdate)
            {
                return;
            }

            if (isNowPartiallyChecked)
            {
                if (!PartiallyCheckedPartitions.Contains(partition.EntityGuid))
                {
                    PartiallyCheckedPartitions.Add(partition.EntityGuid);
                }
            }
            else
            {
                if (PartiallyCheckedPartitions.Contains(partition.EntityGuid))
                {
                    PartiallyCheckedPartitions.Remove(partition.EntityGuid);
                }
            }

            UpdatePartition(partition, false, false, false, null);
        }
    }
}
