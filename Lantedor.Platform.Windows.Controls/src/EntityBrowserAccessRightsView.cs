using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Threading.Tasks;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Entity browser view of the partition tree for editing which partitions a user or user group
    /// (<see cref="PrivilegedEntity"/>) may access. A partition is checked when the entity has access to it, and
    /// partially checked when some partition below it differs from it.
    /// </summary>
    public class EntityBrowserAccessRightsView : EntityBrowserHierarchicalView
    {
        /// <summary>
        /// Partitions shown partially checked.
        /// </summary>
        protected readonly List<Guid> m_partiallyCheckedPartitions = new List<Guid>();

        /// <summary>
        /// The entity whose partition access is edited.
        /// </summary>
        public IBOEntityWithPrivileges PrivilegedEntity { get; set; }

        /// <summary>
        /// Partitions shown partially checked.
        /// </summary>
        protected List<Guid> PartiallyCheckedPartitions => m_partiallyCheckedPartitions;

        public override BrowserItem CreateBrowserItem(IBOEntity entity)
        {
            return new AccessRightPartitionBrowserItem(Workspace, Presenter, entity, PrivilegedEntity);
        }

        /// <summary>
        /// An item is unchecked by its parents when none of its parent partitions grants the access.
        /// </summary>
        public override bool IsUncheckedByParent(BrowserItem item)
        {
            var accessRightItem = item as AccessRightBrowserItem;
            if (accessRightItem == null)
            {
                return false;
            }

            var boPartition = Proxy.EntityManager.GetEntity<IBOPartition>(accessRightItem.Guid);
            var parentGuids = boPartition?.Partitions;
            if (parentGuids == null || parentGuids.Count == 0)
            {
                return false;
            }

            return !parentGuids.Select(parentGuid => Proxy.EntityManager.GetEntity<IBOPartition>(parentGuid))
                .Where(parent => parent != null)
                .Any(parent => parent.GetPartitionInfoForUser(PrivilegedEntity.EntityGuid).HasAccess);
        }

        /// <summary>
        /// Updates the check state of the partitions below this one, leaves first, and of their parents.
        /// </summary>
        public virtual void UpdateTreeWith(IBOPartition boPartition, HashSet<Guid> refreshedEntities)
        {
            if (boPartition == null)
            {
                return;
            }

            var children = boPartition.ChildPartitions;
            if (children.Count > 0)
            {
                foreach (var child in children.Select(child => Proxy.EntityManager.GetEntity<IBOPartition>(child)))
                {
                    UpdateTreeWith(child, refreshedEntities);
                }
            }
            else
            {
                var accessInfo = boPartition.GetPartitionInfoForUser(PrivilegedEntity.EntityGuid);
                UpdateParentsWith(boPartition, refreshedEntities, accessInfo.HasAccess, false);
            }
        }

        public override async Task RefreshAsync(EntityBrowserFilter filter, CancellationToken ct)
        {
            if (PrivilegedEntity != null)
            {
                await FetchPartitions(ct);
            }

            await base.RefreshAsync(filter, ct);
        }

        /// <summary>
        /// The system configuration is the only root.
        /// </summary>
        protected override List<BrowserItem> CreateRootItems()
        {
            var items = new List<BrowserItem>();
            var system = Proxy.EntityManager.SystemConfiguration;
            if (system != null)
            {
                items.Add(new AccessRightRootPartitionBrowserItem(Workspace, Presenter, system, PrivilegedEntity));
            }

            return items;
        }

        protected override BrowserItem GetRootItem(Guid entityGuid)
        {
            var rootItems = CreateRootItems();
            return rootItems.FirstOrDefault(item => item.Guid == entityGuid)
                ?? rootItems.FirstOrDefault(item => item is AccessRightRootPartitionBrowserItem);
        }

        /// <summary>
        /// Loads every partition, then the partitions the entity was given explicitly, from which the partial checks
        /// are found. False when a query gives no result.
        /// </summary>
        protected virtual async Task<bool> FetchPartitions(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            var entityQuery = new EntityTypeQuery();
            entityQuery.QueryTypeData.Add(EntityType.Partition);
            var queryResult = await Proxy.EntityManager.EntityQueryAsync(entityQuery).NoCapture();
            ct.ThrowIfCancellationRequested();
            if (queryResult is null)
            {
                return false;
            }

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

            m_partiallyCheckedPartitions.Clear();
            var partitionAccessQuery = new PartitionUserAccessQuery
            {
                AccessType = PartitionUserAccessQueryType.ExplicitPartitionOnly,
                User = PrivilegedEntity.EntityGuid,
            };
            queryResult = await Proxy.EntityManager.EntityQueryAsync(partitionAccessQuery).NoCapture();
            ct.ThrowIfCancellationRequested();
            FillKnownPartialChecks(new List<Guid>(queryResult.Results));
            SetPartialCheckMap(new List<Guid>(m_partiallyCheckedPartitions));
            return true;
        }

        /// <summary>
        /// Updates the parents of a partition not refreshed yet from the child's check state.
        /// </summary>
        protected virtual void UpdateParentsWith(IBOPartition boPartition, HashSet<Guid> refreshedEntities, bool isChecked, bool partiallyChecked)
        {
            if (boPartition == null)
            {
                return;
            }

            foreach (var parentGuid in boPartition.Parents.Where(guid => !refreshedEntities.Contains(guid)))
            {
                var partition = Proxy.EntityManager.GetEntity<IBOPartition>(parentGuid);
                if (partition != null)
                {
                    var accessInfo = partition.GetPartitionInfoForUser(PrivilegedEntity.EntityGuid);
                    UpdatePartitionCheckState(partition, accessInfo, refreshedEntities, isChecked, partiallyChecked);
                }
            }
        }

        /// <summary>
        /// Marks a partition partially checked when a child is partial or differs from it in access, and redraws it
        /// when that changes.
        /// </summary>
        protected virtual void UpdatePartialCheckState(IBOPartition partition)
        {
            if (partition == null || partition.ChildPartitions.Count == 0)
            {
                return;
            }

            var hasAccess = partition.GetPartitionInfoForUser(PrivilegedEntity.EntityGuid).HasAccess;
            var isNowPartiallyChecked = partition.ChildPartitions
                .Select(child => new { Guid = child, Partition = Proxy.EntityManager.GetEntity<IBOPartition>(child) })
                .Where(child => child.Partition != null)
                .Any(child => m_partiallyCheckedPartitions.Contains(child.Guid)
                    || child.Partition.GetPartitionInfoForUser(PrivilegedEntity.EntityGuid).HasAccess != hasAccess);

            if (SetPartiallyChecked(partition.EntityGuid, isNowPartiallyChecked))
            {
                UpdatePartition(partition, false, false, false, null);
            }
        }

        /// <summary>
        /// Marks as partially checked every parent, up to the root, of the partitions given explicitly.
        /// </summary>
        protected void FillKnownPartialChecks(List<Guid> explicitPartitions)
        {
            var pending = new Queue<Guid>(explicitPartitions);
            var seen = new HashSet<Guid>();
            while (pending.Count > 0)
            {
                var partition = Proxy.EntityManager.GetEntity<IBOPartition>(pending.Dequeue());
                if (partition == null)
                {
                    continue;
                }

                foreach (var parent in partition.Parents.Where(seen.Add))
                {
                    if (!m_partiallyCheckedPartitions.Contains(parent))
                    {
                        m_partiallyCheckedPartitions.Add(parent);
                    }
                    pending.Enqueue(parent);
                }
            }
        }

        /// <summary>
        /// Shows exactly these partitions partially checked.
        /// </summary>
        protected void SetPartialCheckMap(List<Guid> partiallyChecked)
        {
            foreach (var pair in m_dicItems)
            {
                var isPartial = partiallyChecked.Contains(pair.Key);
                foreach (var item in pair.Value)
                {
                    item.IsPartialChecked = isPartial;
                }
            }
        }

        /// <summary>
        /// Updates one parent from a child's state: a child differing from the parent makes it partial; then the
        /// parent's own parents are updated.
        /// </summary>
        protected void UpdatePartitionCheckState(IBOPartition partition, PartitionAccessInfo accessInfo, HashSet<Guid> refreshedEntities, bool isChecked, bool partiallyChecked)
        {
            refreshedEntities.Add(partition.EntityGuid);
            var isPartial = partiallyChecked || accessInfo.HasAccess != isChecked;
            SetPartiallyChecked(partition.EntityGuid, isPartial);
            UpdatePartition(partition, false, false, false, refreshedEntities);
            UpdateParentsWith(partition, refreshedEntities, accessInfo.HasAccess, isPartial);
        }

        /// <summary>
        /// Redraws the items of a partition from its access and partial state; optionally its children and parents too.
        /// </summary>
        protected void UpdatePartition(IBOPartition partition, bool updateChildren, bool updateParents, bool recomputePartial, HashSet<Guid> refreshedEntities)
        {
            if (partition == null)
            {
                return;
            }

            if (recomputePartial)
            {
                UpdatePartialCheckState(partition);
            }

            var hasAccess = partition.GetPartitionInfoForUser(PrivilegedEntity.EntityGuid).HasAccess;
            var isPartial = m_partiallyCheckedPartitions.Contains(partition.EntityGuid);
            if (TryGetValue(partition.EntityGuid, out var items))
            {
                foreach (var item in items)
                {
                    item.IsChecked = hasAccess;
                    item.IsPartialChecked = isPartial;
                }
            }

            if (updateChildren)
            {
                foreach (var child in partition.ChildPartitions)
                {
                    UpdatePartition(Proxy.EntityManager.GetEntity<IBOPartition>(child), true, false, recomputePartial, refreshedEntities);
                }
            }

            if (updateParents)
            {
                foreach (var parent in partition.Parents.Where(guid => refreshedEntities == null || refreshedEntities.Add(guid)))
                {
                    UpdatePartition(Proxy.EntityManager.GetEntity<IBOPartition>(parent), false, true, recomputePartial, refreshedEntities);
                }
            }
        }

        /// <summary>
        /// Sets whether a partition is partially checked; true when that changed.
        /// </summary>
        private bool SetPartiallyChecked(Guid partition, bool partiallyChecked)
        {
            if (partiallyChecked == m_partiallyCheckedPartitions.Contains(partition))
            {
                return false;
            }

            if (partiallyChecked)
            {
                m_partiallyCheckedPartitions.Add(partition);
            }
            else
            {
                m_partiallyCheckedPartitions.Remove(partition);
            }

            return true;
        }
    }
}
