/*
 * Shapes a hierarchical entity browser into a tree of users and user groups rooted at the system
 * configuration. The root list holds at most one system configuration item, and users or groups
 * with no recorded parents are placed directly under it. Before items are shown, the group
 * ancestry of the requested entities is fetched level by level from the entity manager. When an
 * update reports a changed child relation, the entity's current parents are compared with the
 * parents of its existing tree items, so it is added under expanded parents that lack it and
 * removed from expanded parents it no longer belongs to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Entity browser view that shows users and user groups under the system configuration.
    /// </summary>
    public class EntityBrowserUsersView : EntityBrowserHierarchicalView
    {
        /// <summary>
        /// Gets the types of entities to display by default in this view.
        /// </summary>
        public override IEntityTypeCollectionData DefaultEntityTypes => new EntityTypeCollectionData
        {
            {EntityType.SystemConfiguration, Array.Empty<byte>()},
            {EntityType.Group,               Array.Empty<byte>()},
            {EntityType.User,                Array.Empty<byte>()}
        };

        /// <summary>
        /// Expands the entity types.
        /// </summary>
        /// <param name="entityTypes">The entity type</param>
        /// <returns>The expanded entity type</returns>
        public override IEntityTypeCollectionData ExpandEntityTypes(IEntityTypeCollectionData entityTypes)
        {
            // The system configuration type is appended to whatever the base expansion returns, so
            // it is present even when the caller asked only for users or groups.
            IEntityTypeCollectionData types = base.ExpandEntityTypes(entityTypes);
            types.AddRange(new EntityTypeCollectionData
            {
                {EntityType.SystemConfiguration, Array.Empty<byte>()}
            });
            return types;
        }

        /// <summary>
        /// Create root items for this browser view
        /// </summary>
        protected override List<BrowserItem> CreateRootItems()
        {
            var roots = new List<BrowserItem>();

            // When no system configuration is loaded, the list stays empty and the view has no
            // root.
            IBOSystemConfiguration systemConfig = this.Proxy.EntityManager.SystemConfiguration;
            if (systemConfig != null)
                roots.Add(new UsersViewSystemConfigBrowserItem(Workspace, this.Presenter, systemConfig));

            return roots;
        }

        /// <summary>
        /// Gets the parent guids of the given entity.
        /// </summary>
        /// <param name="entity">The entity</param>
        /// <returns>A list of parent guids</returns>
        protected override List<Guid> GetParents(IBOEntity entity)
        {
            EntityType type = entity.Type;
            if (type == EntityType.User || type == EntityType.Group)
            {
                // The entity's parents are copied into a new list, so adding the fallback leaves
                // the entity's own collection untouched. For example, a user with no parents
                // yields [Guids.SystemConfiguration] and is shown under the root item.
                List<Guid> parents = new List<Guid>(entity.Parents);
                if (parents.Count == 0)
                    parents.Add(Guids.SystemConfiguration);

                return parents;
            }

            return base.GetParents(entity);
        }

        /// <summary>
        /// Gets the dependencies of the provided entities
        /// </summary>
        /// <param name="entities">The base entities</param>
        /// <param name="ct">The cancellation token</param>
        protected override async Task PrefetchDependencies(List<IBOEntity> entities, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            // Walks the ancestry one level per pass: the current guids are resolved locally, their
            // parents are queried as groups, and the query results become the next level. For a
            // user U in group G1 inside G2, pass one queries G1, pass two queries G2, and pass
            // three builds an empty query and stops. Guids that are not loaded locally add
            // nothing.
            var parentGuids = entities.Select(entity => entity.EntityGuid).ToList();
            while (parentGuids.Count != 0)
            {
                var query = new EntityGuidQuery();
                foreach (Guid parentGuid in parentGuids)
                {
                    IBOEntity parent = this.Proxy.EntityManager.GetEntity<IBOEntity>(parentGuid);
                    if (parent != null)
                    {
                        foreach (Guid parentParent in parent.Parents)
                        {
                            query.AddQuery(parentParent, EntityType.Group, ValidFlags.HasChildrenChanged |
                                                                          ValidFlags.ChildRelationChanged |
                                                                          ValidFlags.NewChildRelation |
                                                                          ValidFlags.RemovedChildRelation);
                        }
                    }
                }

                // An empty query means no loaded entity at this level has a parent, which ends the
                // walk.
                if (query.QueryData.Count <= 0)
                    break;

                WFEntityQueryResult result = await Proxy.EntityManager.EntityQueryAsync(query);
                // Cancellation is checked again after each await, so a cancelled walk stops before
                // starting the next level.
                ct.ThrowIfCancellationRequested();
                parentGuids = result.Results;
            }
        }

        /// <summary>
        /// Updates the entity browser item on the provided entity has changed in the provided way
        /// </summary>
        /// <param name="entity">The entity</param>
        /// <param name="update">The update</param>
        protected override bool UpdateItem(IBOEntity entity, EntityBrowserProvider.EntityUpdateInfo update)
        {
            bool updated = base.UpdateItem(entity, update);
            if (update.ValidFlags.HasFlag(ValidFlags.ChildRelationChanged))
            {
                // Collects the expanded tree items of the entity's current parents, the places
                // where the entity should now be visible.
                var parentGuids = GetParents(entity);
                var expandedItems = new List<BrowserItem>();
                foreach (Guid parentGuid in parentGuids)
                {
                    if (TryGetValue(parentGuid, out var parentItems))
                    {
                        foreach (BrowserItem parentItem in parentItems)
                        {
                            if (parentItem.IsExpanded)
                                expandedItems.Add(parentItem);
                        }
                    }
                }

                // For each existing item of the entity, a parent already in the expected list is
                // removed from it because nothing needs adding there. Any other expanded parent no
                // longer holds the entity and is recorded for removal. Collapsed parents are left
                // as they are.
                var invalidItems = new Dictionary<BrowserItem, BrowserItem>();
                if (TryGetValue(entity.EntityGuid, out var entityItems))
                {
                    foreach (BrowserItem entityItem in entityItems)
                    {
                        BrowserItem parentItem = entityItem.Parent;
                        if (parentItem != null)
                        {
                            if (expandedItems.Contains(parentItem))
                            {
                                expandedItems.Remove(parentItem);
                            }
                            else
                            {
                                if (parentItem.IsExpanded)
                                    invalidItems.Add(parentItem, entityItem);
                            }
                        }
                    }
                }

                // Parents still in the list have no item for the entity yet. The TryGetChild check
                // keeps a second child for the same guid from being added.
                foreach (BrowserItem parentItem in expandedItems)
                {
                    if (!parentItem.TryGetChild(entity.EntityGuid, out _))
                    {
                        BrowserItem entityItem = this.Presenter.Provider.CreateBrowserItem(entity);
                        parentItem.AddChild(entityItem);
                    }
                }

                // Each stale child is removed from its former parent, and OnRelationRemoved is
                // raised for that parent.
                foreach (KeyValuePair<BrowserItem, BrowserItem> kvp in invalidItems)
                {
                    kvp.Key.RemoveChild(kvp.Value);
                    OnRelationRemoved(kvp.Key);
                }
            }

            // Only the base update's result is returned; the tree edits above do not change it.
            return updated;
        }
    }
}
