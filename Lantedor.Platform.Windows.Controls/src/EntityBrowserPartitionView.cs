using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Events;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// A specialized entity browser that organizes and displays entities based on their partitions.
    /// </summary>
    /// <remarks>
    /// This browser provides a hierarchical view of entities organized by partitions,
    /// with the system configuration and the system partition as root items.
    /// </remarks>
    public class EntityBrowserPartitionView : EntityBrowserPrivilegedView
    {
        /// <summary>
        /// Gets the entity types that should be collected, clustered and returned by default by the <see cref="T:Lantedor.Platform.Windows.Controls.EntityBrowserProvider" />.
        /// </summary>
        /// <value>The default entity types.</value>
        public override IEntityTypeCollectionData DefaultEntityTypes
        {
            get
            {
                return m_entityTypes;
            }
        }

        /// <summary>
        /// Called when [proxy entity added].
        /// </summary>
        /// <param name="e">The e.</param>
        protected override async Task OnProxyEntityAdded(EntityAddedEventArgs e)
        {
            await base.OnProxyEntityAdded(e);
 
            // Nothing is inserted while the tree is empty or a filter is active. A filtered tree
            // is left to the presenter.
            if (Proxy != null && Items.Any() && Presenter != null && !Presenter.IsFiltered)
            {
                List<Guid> entities = new List<Guid>();
                foreach (EventInsertData update in e.Updates)
                {
                    if (EntityTypes.Contains(update.EntityType))
                    {
                        entities.Add(update.EntityGuid);
                    }
                }

                // The prefetch must finish before the entity manager lookup below. Without it,
                // GetEntity may return entities whose partition data is missing, or return null,
                // and those entities are skipped.
                await PrefetchEntitiesAsync(entities);

                foreach (Guid entity in entities)
                {
                    IBOEntity newEntity = Proxy.EntityManager.GetEntity<IBOEntity>(entity);
                    // An entity that still cannot be resolved after the prefetch is skipped and no
                    // tree item is created for it.
                    if (newEntity != null)
                    {
                        UpdateParents(newEntity);
                    }
                }
            }
        }

        /// <summary>
        /// Expands the entity types to the desire use
        /// </summary>
        /// <param name="entityTypes">Entity types of collection</param>
        /// <returns>All types required by the current browser</returns>
        public override IEntityTypeCollectionData ExpandEntityTypes(IEntityTypeCollectionData entityTypes)
        {
            IEntityTypeCollectionData result = new EntityTypeCollectionData(entityTypes);
            result.AddRange(new EntityTypeCollectionData
            {
                { EntityType.SystemConfiguration },
                { EntityType.Partition }
            });

            return result;
        }

        /// <summary>
        /// Get the entity type that can be queried by this browser.
        /// </summary>
        /// <param name="entityTypes">Entity types of collection</param>
        public override IEntityTypeCollectionData GetQueryableEntityTypes(IEntityTypeCollectionData entityTypes)
        {
            IEntityTypeCollectionData queryableEntityTypes = base.GetQueryableEntityTypes(entityTypes);

            // System configuration is still part of the expanded types so that it can appear as a
            // root, but it is never sent in a query.
            if (queryableEntityTypes.Contains(EntityType.SystemConfiguration))
            {
                ((IEntityTypeCollection)queryableEntityTypes).Remove(EntityType.SystemConfiguration);
            }

            return queryableEntityTypes;
        }

        private readonly IEntityTypeCollectionData m_entityTypes = new EntityTypeCollectionData
        {
            { EntityType.SystemConfiguration },
            { EntityType.Partition }
        };

        /// <summary>
        /// Creates the root Items.
        /// </summary>
        protected override List<BrowserItem> CreateRootItems()
        {
            var browserItems = new List<BrowserItem>();

            var systemConfiguration = Proxy.EntityManager.SystemConfiguration;
            if (systemConfiguration != null)
            {
                // Each root is added only when it resolves. If neither resolves, the tree starts
                // with no roots.
                browserItems.Add(new PartitionViewSystemConfigBrowserItem(Workspace, Presenter, systemConfiguration));
            }

            var partition = Proxy.EntityManager.GetEntity<IBOPartition>(Guids.SystemPartition);
            if (partition != null)
            {
                browserItems.Add(new PartitionBrowserItem(Workspace, Presenter, partition));
            }

            return browserItems;
        }

        /// <summary>
        /// Gets the parents of an entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        protected override List<Guid> GetParents(IBOEntity entity)
        {
            switch (entity.Type)
            {
                case EntityType.Partition:
                case EntityType.Role:
                    // Partitions and roles are placed by their own partition membership, not by
                    // the default parent rule.
                    return entity.Partitions;
                default:
                    return base.GetParents(entity);
            }
        }

        /// <summary>
        /// Populates the prefetch query.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <param name="query">The query.</param>
        protected override void PopulatePrefetchQuery(List<IBOEntity> entities, EntityGuidQuery query)
        {
            foreach (IBOEntity entity in entities)
            {
                ValidFlags validFlags = ValidFlags.Core;

                // Doors and elevators also need related partition data, and partitions need their
                // member-of data, so that GetParents can place them without another round trip.
                if (entity.Type == EntityType.Door || entity.Type == EntityType.Elevator)
                {
                    validFlags |= ValidFlags.RelatedPartition;
                }
                else if (entity.Type == EntityType.Partition)
                {
                    validFlags |= ValidFlags.MemberOf;
                }

                query.AddQuery(entity.EntityGuid, entity.Type, validFlags);
            }
        }

        /// <summary>
        /// Updates the item.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="update">The update.</param>
        protected override bool UpdateItem(IBOEntity entity, EntityBrowserProvider.EntityUpdateInfo update)
        {
            bool result = base.UpdateItem(entity, update);

            // Check if entity type is Role and Browser config has set some roles
            if (entity.Type == EntityType.Role && EntityTypes.RoleTypes != null && EntityTypes.RoleTypes.Count > 0)
            {
                var role = entity as IBORole;
                if (role != null && !EntityTypes.RoleTypes.Contains(role.RoleType))
                {
                    return result;
                }
            }

            // Any of these flags can change where the entity belongs or how its icon looks. Rulers
            // only matter for areas.
            if (update.ValidFlags.HasFlag(ValidFlags.RelatedPartition)
                || update.ValidFlags.HasFlag(ValidFlags.CustomFields)
                || update.ValidFlags.HasFlag(ValidFlags.Core)
                || (update.ValidFlags.HasFlag(ValidFlags.Rulers) && entity.Type == EntityType.Area))
            {
                // Need to udpate parents because entity icon might have changed inside, outside or both.
                UpdateParents(entity);
            }

            return result;
        }

        /// <summary>
        /// Updates the parents.
        /// </summary>
        /// <param name="entity">The entity.</param>
        protected void UpdateParents(IBOEntity entity)
        {
            if (entity == null || !CanInsertEntity(entity))
            {
                return;
            }

            // Get parents for the update
            List<Guid> parentEntities = GetParents(entity);
            // A null parent list still lets the rest of the method run, so every item the entity
            // currently appears under ends up as a removal candidate.
            if (parentEntities == null)
            {
                // Create empty collection so existing icons can be processed for delete.
                parentEntities = new List<Guid>();
            }

            // If member of system configuration, should not be there
            if (parentEntities.Contains(Guids.SystemConfiguration))
            {
                // The system configuration root is never used as a parent from membership data.
                // The only way it becomes a parent is the fallback below.
                parentEntities.Remove(Guids.SystemConfiguration);
            }

            // Entity is bellow the system by default 
            if (entity.Type == EntityType.Partition && parentEntities.Count == 0 && !Lantedor.Synergis.Common.Guids.IsDefaultSystemGuid(entity.EntityGuid))
            {
                parentEntities.Add(Lantedor.Synergis.Common.Guids.SystemConfiguration);
            }

            // List with all the old items, in which updated item need to be removed
            List<BrowserItem> orphanBrowserItems = new List<BrowserItem>();

            // For each possible new parents
            foreach (Guid parent in parentEntities)
            {
                // Parents come from the new membership, and only parent items that are already
                // expanded are collected, so collapsed branches are never populated here. An item
                // with a specific partition only qualifies when the entity belongs to that
                // partition.
                if (TryGetValue(parent, out IList<BrowserItem> bis))
                {
                    foreach (BrowserItem parentItem in bis)
                    {
                        if (parentItem.IsPartition || parentItem.SpecificPartition == Guid.Empty || entity.Partitions.Contains(parentItem.SpecificPartition))
                        {
                            if (parentItem.IsExpanded)
                            {
                                orphanBrowserItems.Add(parentItem);
                            }
                        }
                    }
                }
            }

            // List with all the parent, to be updated
            Dictionary<BrowserItem, BrowserItem> candidateParentsToBeUpdated = new Dictionary<BrowserItem, BrowserItem>();

            // For each old parent
            if (TryGetValue(entity.EntityGuid, out IList<BrowserItem> browserItems))
            {
                foreach (var bi in browserItems)
                {
                    // Every existing item refreshes its icon, including the ones that are about to
                    // be removed.
                    bi.UpdateIcon();

                    BrowserItem parentBrowserItem = bi.Parent;
                    if (parentBrowserItem != null)
                    {
                        // A parent that already holds this entity is both an old and a new parent,
                        // so it is dropped from the insert list and its child is kept where it is.
                        if (orphanBrowserItems.Contains(parentBrowserItem))
                        {
                            // Remove from the list of orphan items to clean
                            orphanBrowserItems.Remove(parentBrowserItem);
                        }
                        else
                        {                            
                            if (parentBrowserItem.IsExpanded)
                            {
                                // Expanded parents that are no longer in the new membership are
                                // collected here, so the child is removed from them only after the
                                // inserts below.
                                candidateParentsToBeUpdated.Add(parentBrowserItem, bi);
                            }
                        }
                    }
                }
            }

            // For each item stil in the list
            foreach (BrowserItem newItem in orphanBrowserItems)
            {                
                BrowserItem checkBI;
                // TryGetChild guards against adding a second item for the entity under a parent
                // that already lists it.
                if (!newItem.TryGetChild(entity.EntityGuid, out checkBI))
                {
                    checkBI = Presenter.Provider.CreateBrowserItem(entity);
                    newItem.AddChild(checkBI);
                }
            }
            
            // For each item, remove the child and notify the parent of his child removed.
            foreach (KeyValuePair<BrowserItem, BrowserItem> keyValuePair in candidateParentsToBeUpdated)
            {
                // Removal happens after the loop over browserItems, so that list is not changed
                // while it is being walked.
                keyValuePair.Key.RemoveChild(keyValuePair.Value);
                OnRelationRemoved(keyValuePair.Key);
            }
        }

        /// <summary>
        /// Store members related to updated entities.
        /// </summary>
        protected readonly List<IBOEntity> m_localMemberOfUpdates = new List<IBOEntity>();
    }
}
