/*
 * Presents partitions and their members for partition membership work, placing each entity under
 * the partitions it belongs to. The roots are the system configuration item and, when the selected
 * entity types include ones that live in the system partition, the system partition itself.
 * Partitions become PartitionMembersViewItem instances, and by default only partition items can be
 * expanded. RefreshAsync always puts User and Partition into the filter before passing it on, and
 * IsSelectable accepts items of the default or configured types before using the base rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Epsilon.Common.Interfaces;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls
{
    public class EntityBrowserPartitionMembersView : EntityBrowserPartitionView
    {
        public override IEntityTypeCollectionData DefaultEntityTypes => new EntityTypeCollectionData
        {
            { EntityType.User, Array.Empty<byte>() },
            { EntityType.Partition, Array.Empty<byte>() },
        };

        /// <summary>
        /// These types make ShowSystemPartition true when present in EntityTypes; Role counts only
        /// when one of its role types maps to an external system type listed below.
        /// </summary>
        protected IEntityTypeCollectionData SystemPartitionEntityTypes => new EntityTypeCollectionData
        {
            { EntityType.Role, Array.Empty<byte>() },
            { EntityType.Entrance, Array.Empty<byte>() },
            { EntityType.SecurityCenterCloudManager, Array.Empty<byte>() },
        };

        protected List<ExternalSystemType> SystemPartitionExternalSystemTypes => new List<ExternalSystemType>
        {
            ExternalSystemType.CloudConnector,
            ExternalSystemType.CloudManager,
            ExternalSystemType.SCCloud,
        };

        public virtual IEntityTypeCollectionData PartitionChildrenEntityTypes => Presenter.EntityTypes;
        /// <summary>
        /// While this is true, CreateBrowserItem marks only partition items as expandable.
        /// </summary>
        protected virtual bool CanExpandOnlyPartitions => true;

        protected bool ShowSystemPartition
        {
            get
            {
                // Starts false and can only be set to true, so the order of the loops does not
                // matter. Example: EntityTypes {Role} whose role types all map to Unknown gives
                // false, while {Entrance} gives true.
                var result = false;

                foreach (var entityType in EntityTypes)
                {
                    if (SystemPartitionEntityTypes.Contains(entityType))
                    {
                        if (entityType == EntityType.Role)
                        {
                            // A null RoleTypes is treated as empty, so Role on its own does not
                            // show the system partition.
                            foreach (var roleType in EntityTypes.RoleTypes ?? Enumerable.Empty<Guid>())
                            {
                                if (SystemPartitionExternalSystemTypes.Contains(RoleGuids.GetExternalSystemType(roleType)))
                                {
                                    result = true;
                                }
                            }
                        }
                        else
                        {
                            result = true;
                        }
                    }
                }

                return result;
            }
        }

        public override BrowserItem CreateBrowserItem(IBOEntity entity)
        {
            BrowserItem item = null;

            var type = entity.Type;
            if (type == EntityType.Partition)
            {
                item = new PartitionMembersViewItem(Workspace, Presenter, entity as IBOPartition);
            }

            // Entities that are not partitions go to the base factory, which may return null; a
            // null item is returned as is.
            item ??= base.CreateBrowserItem(entity);

            if (item != null)
            {
                // With CanExpandOnlyPartitions true, a User item gets CanExpand false and a
                // Partition item gets true; with it false, every item is expandable.
                item.CanExpand = item.Type == EntityType.Partition || !CanExpandOnlyPartitions;
            }

            return item;
        }

        public override bool IsSelectable(BrowserItem item)
        {
            // Checking DefaultEntityTypes keeps users and partitions selectable even when they are
            // not in the configured EntityTypes.
            if (DefaultEntityTypes.Contains(item.Type) || EntityTypes.Contains(item.Type))
            {
                return true;
            }

            return base.IsSelectable(item);
        }

        public override async Task RefreshAsync(EntityBrowserFilter filter, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            // The caller's filter is changed in place; each type is added only when missing, so
            // repeated refreshes do not add duplicates.
            if (!filter.EntityTypes.Contains(EntityType.User))
            {
                filter.EntityTypes.Add(EntityType.User);
            }

            if (!filter.EntityTypes.Contains(EntityType.Partition))
            {
                filter.EntityTypes.Add(EntityType.Partition);
            }

            await base.RefreshAsync(filter, ct);
            // Checked again after the await so that a cancellation during the base refresh ends
            // this call with an exception.
            ct.ThrowIfCancellationRequested();
        }

        /// <summary>
        /// Returns the distinct external system types of the configured role types in first-seen
        /// order, skipping Unknown; the list is empty when RoleTypes is null.
        /// </summary>
        public List<ExternalSystemType> GetExternalSystemTypes()
        {
            var listOfSystemType = new List<ExternalSystemType>();

            if (EntityTypes.RoleTypes != null)
            {
                foreach (var roleType in EntityTypes.RoleTypes)
                {
                    var type = RoleGuids.GetExternalSystemType(roleType);
                    if (type != ExternalSystemType.Unknown && !listOfSystemType.Contains(type))
                    {
                        listOfSystemType.Add(type);
                    }
                }
            }

            return listOfSystemType;
        }

        protected override List<BrowserItem> CreateRootItems()
        {
            var list = new List<BrowserItem>();

            var systemConfiguration = Proxy.EntityManager.SystemConfiguration;

            if (systemConfiguration != null)
            {
                list.Add(new PartitionMembersViewSystemConfigBrowserItem(Workspace, Presenter, systemConfiguration));
            }

            if (ShowSystemPartition)
            {
                // Fetched only when ShowSystemPartition is true, and added only if the entity
                // manager returns it.
                var systemPartitionConfig = Proxy.EntityManager.GetEntity<IBOPartition>(Guids.SystemPartition);
                if (systemPartitionConfig != null)
                {
                    list.Add(new PartitionMembersViewItem(Workspace, Presenter, systemPartitionConfig));
                }
            }

            return list;
        }

        protected override List<Guid> GetParents(IBOEntity entity)
        {
            // An entity's partitions serve as its parents in the hierarchy, so one entity can have
            // several parents.
            return entity.Partitions;
        }

        protected override BrowserItem GetRootItem(Guid entityGuid)
        {
            // Builds the root items again on each call and compares only PartitionMembersViewItem
            // roots by guid; any other guid goes to the base lookup.
            var basicItems = CreateRootItems();
            foreach (var basicItem in basicItems)
            {
                if (basicItem is PartitionMembersViewItem partitionMembersViewItem 
                    && partitionMembersViewItem.Guid == entityGuid)
                {
                    return basicItem;
                }
            }

            return base.GetRootItem(entityGuid);
        }
    }
}
