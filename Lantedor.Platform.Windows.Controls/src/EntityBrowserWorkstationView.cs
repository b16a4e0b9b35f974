using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Collections.Generic;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Provides a workstation hierarchy based view of the system that manages the current set of loaded workstation configurations.
    /// </summary>
    public class EntityBrowserWorkstationView : EntityBrowserHierarchicalView
    {
        /// <summary>
        /// Gets the default entity types to pull from the directory.
        /// </summary>
        public override IEntityTypeCollectionData DefaultEntityTypes => new EntityTypeCollectionData
        {
            { EntityType.BOWorkstation, new byte[0] },
            { EntityType.WorkstationConfiguration, new byte[0] }
        };

        /// <summary>
        /// Indicates whether the query should return the configurations flagged as visible (true) or hidden (false).
        /// </summary>
        public bool QueryIsVisible { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityBrowserWorkstationView"/> class.
        /// </summary>
        public EntityBrowserWorkstationView()
        {
            QueryIsVisible = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityBrowserWorkstationView"/> class.
        /// </summary>
        /// <param name="queryIsVisible">True to include visible workstations, false to exclude.</param>
        public EntityBrowserWorkstationView(bool queryIsVisible)
        {
            QueryIsVisible = queryIsVisible;
        }

        /// <summary>
        /// Expands the given collection of entity types to search for.
        /// </summary>
        /// <param name="entityTypes">The entity type to expand. It cannot be null.</param>
        /// <returns>The parameter "entityTypes" plus the additional entity types that must be loaded.</returns>
        public override IEntityTypeCollectionData ExpandEntityTypes(IEntityTypeCollectionData entityTypes)
        {
            IEntityTypeCollectionData data = base.ExpandEntityTypes(entityTypes);

            // Workstations are always added, whatever types the caller asked for, so the hierarchy
            // can be built.
            data.AddRange(new EntityTypeCollectionData
            {
                { EntityType.BOWorkstation, new byte[0] }
            });

            return data;
        }

        /// <summary>
        /// Creates the root items of the hierarchy.
        /// </summary>
        /// <returns>The root browser items.</returns>
        protected override List<BrowserItem> CreateRootItems()
        {
            var rootItems = new List<BrowserItem>();
            // With no system configuration loaded, the view has no root items and shows an empty
            // tree.
            if (Proxy.EntityManager.SystemConfiguration is { } systemConfiguration)
            {
                rootItems.Add(new WorkstationsViewSystemConfigBrowserItem(Workspace, Presenter, systemConfiguration, QueryIsVisible));
            }
            return rootItems;
        }

        /// <summary>
        /// Finds the parent IDs of the given entity.
        /// </summary>
        protected override List<Guid> GetParents(IBOEntity entity)
        {
            // Only workstation configurations get the system-root fallback; other types keep the
            // base parent lookup.
            if (entity.Type != EntityType.WorkstationConfiguration)
            {
                return base.GetParents(entity);
            }

            // Copies the list so that adding the system root never alters entity.Parents.
            var parents = new List<Guid>(entity.Parents);
            // A workstation configuration with no parent hangs under the system root, so it still
            // has a place in the tree.
            if (parents.Count == 0)
            {
                parents.Add(Guids.SystemConfiguration);
            }

            return parents;
        }

        /// <summary>
        /// Retrieves the related entities of the given entities.
        /// </summary>
        protected override async Task PrefetchDependencies(List<IBOEntity> entities, CancellationToken ct)
        {
            // Stops before building the query if the operation was already cancelled.
            ct.ThrowIfCancellationRequested();

            var query = new EntityGuidQuery();
            foreach (var entity in entities)
            {
                query.AddQuery(entity.EntityGuid, EntityType.WorkstationConfiguration, ValidFlags.ExpandRelations);
            }

            // An empty entity list sends no query at all.
            if (query.QueryData.Count > 0)
            {
                await Proxy.EntityManager.EntityQueryAsync(query);
                // Checks again after the await, because the query can finish after cancellation
                // was asked for.
                ct.ThrowIfCancellationRequested();
            }
        }

        /// <summary>
        /// Populates the query to prefetch dependencies.
        /// </summary>
        protected override void PopulatePrefetchQuery(List<IBOEntity> entities, EntityGuidQuery query)
        {
            // Adds the same workstation configuration requests as PrefetchDependencies so both
            // prefetch paths load the same data.
            foreach (var entity in entities)
            {
                query.AddQuery(entity.EntityGuid, EntityType.WorkstationConfiguration, ValidFlags.ExpandRelations);
            }
        }

        /// <summary>
        /// Updates an item after an update has been received from the span.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="update">The received update.</param>
        /// <returns>True if the item was updated, false otherwise.</returns>
        protected override bool UpdateItem(IBOEntity entity, EntityBrowserProvider.EntityUpdateInfo update)
        {
            var updated = base.UpdateItem(entity, update);

            // The tree is only rearranged when the update carries relations; otherwise the base
            // result is returned unchanged.
            if ((update.ValidFlags & ValidFlags.Relations) != ValidFlags.Relations)
            {
                return updated;
            }

            var parentIds = GetParents(entity);

            // Only expanded parent items are candidates, because a collapsed item loads its
            // children when it is next expanded.
            List<BrowserItem> candidateParents = [];
            foreach (var parentId in parentIds)
            {
                if (TryGetValue(parentId, out var possibleParents))
                {
                    candidateParents.AddRange(possibleParents.Where(parentItem => parentItem.IsExpanded).ToList());
                }
            }

            // Keyed by parent, so one parent can queue only one removal per update; a second child
            // under the same parent would make Add throw.
            var relationCommands = new Dictionary<BrowserItem, BrowserItem>();
            if (TryGetValue(entity.EntityGuid, out var children))
            {
                foreach (var child in children)
                {
                    if (child.Parent is { } parentItem)
                    {
                        // A parent that already shows this child is struck off the candidates, so
                        // the child is not added to it twice.
                        if (candidateParents.Contains(parentItem))
                        {
                            // We were (probably) expecting this entity.
                            candidateParents.Remove(parentItem);
                        }
                        else if (parentItem.IsExpanded)
                        {
                            // We already have this entity as a child of parentItem. We need to reset the relation.
                            relationCommands.Add(parentItem, child);
                        }
                    }
                }
            }

            foreach (var candidateParent in candidateParents)
            {
                // Checks for the child again so that a candidate already holding it, not found
                // through the lookup, gets no duplicate.
                if (!candidateParent.TryGetChild(entity.EntityGuid, out _))
                {
                    // The item was not found as a child of the currently expanded parent.
                    var item = Presenter.Provider.CreateBrowserItem(entity);
                    candidateParent.AddChild(item);
                }
            }

            // Removals run after all additions, so the candidate list is no longer being read
            // while items change.
            foreach ((var parent, var entityToRemove) in relationCommands)
            {
                parent.RemoveChild(entityToRemove);
                OnRelationRemoved(parent);
            }

            return updated;
        }

        /// <summary>
        /// Indicates whether this view can insert entities based on the provided changes.
        /// </summary>
        /// <param name="entity">The entity that was changed.</param>
        /// <returns>True if the view can insert the changes, false otherwise.</returns>
        public override bool CanInsertEntity(IBOEntity entity)
        {
            if (entity is IBOWorkstation workstation)
            {
                // Workstations are inserted only when their visibility matches this view's filter,
                // so visible and hidden views never share one.
                return workstation.IsVisible == QueryIsVisible;
            }

            return base.CanInsertEntity(entity);
        }
    }
}
