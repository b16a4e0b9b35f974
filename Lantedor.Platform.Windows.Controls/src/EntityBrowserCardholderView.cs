/*
 * Shows cardholders, cardholder groups and credentials as a tree rooted at the system
 * configuration. Each cardholder or group sits under its parent groups, each credential sits under
 * its cardholder, and an entity with none falls back to the root. When an update changes an
 * entity's relationships, its existing items are moved between expanded parent items to match the
 * newly computed parents. A static helper, also used by the partition-based cardholder view, adds
 * per-type property requests to prefetch queries. The same helper loads parent groups, credentials
 * and cardholders, then walks group ancestry level by level before control returns through the
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Threading.Tasks;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Implement the browser interface that can list cardholders and  their relationships
    /// </summary>
    public class EntityBrowserCardholderView : EntityBrowserHierarchicalView
    {
        /// <see cref="EntityBrowserView.DefaultEntityTypes" />
        public override IEntityTypeCollectionData DefaultEntityTypes => new EntityTypeCollectionData
        {
            { EntityType.SystemConfiguration, Array.Empty<byte>() },
            { EntityType.Cardholder         , Array.Empty<byte>() },
            { EntityType.CardholderGroup    , Array.Empty<byte>() },
            { EntityType.Credential         , Array.Empty<byte>() },
        };

        public bool? CanEscort { get; set; }

        /// <see cref="EntityBrowserView.ExpandEntityTypes" />
        public override IEntityTypeCollectionData ExpandEntityTypes(IEntityTypeCollectionData entityTypes)
        {
            // The root item is built from the system configuration, so that type is appended to
            // whatever the base expansion returns.
            var expandedTypes = base.ExpandEntityTypes(entityTypes);

            expandedTypes.AddRange(new EntityTypeCollectionData
            {
                { EntityType.SystemConfiguration, Array.Empty<byte>() },
            });

            return expandedTypes;
        }

        /// <see cref="EntityBrowserProvider.CreateRootItems "/>
        protected override List<BrowserItem> CreateRootItems()
        {
            var items = new List<BrowserItem>();

            // A null system configuration yields an empty root list.
            var config = Proxy.EntityManager.SystemConfiguration;
            if (config != null)
                items.Add(new CardholderViewSystemConfigBrowserItem(Workspace, Presenter, config));

            return items;
        }

        /// <see cref="EntityBrowserHierarchicalView.GetChildren"/>
        protected override List<Guid> GetChildren(IBOEntity entity)
        {
            var cardholder = entity as IBOCardholder;
            // A cardholder's children are its credentials; any other entity uses the base
            // hierarchy's children.
            return cardholder != null ? cardholder.Credentials : base.GetChildren(entity);
        }

        /// <see cref="EntityBrowserHierarchicalView.GetParents"/>
        protected override List<Guid> GetParents(IBOEntity entity)
        {
            switch (entity.Type)
            {
                case EntityType.Cardholder:
                case EntityType.CardholderGroup:
                {
                    var parents = new List<Guid>(entity.Parents);
                    // A cardholder or group with no parent group is attached to the system
                    // configuration root instead.
                    if (parents.Count == 0)
                        parents.Add(Guids.SystemConfiguration);

                    return parents;
                }
                case EntityType.Credential:
                {
                    var parents = new List<Guid>();

                    var credential = entity as IBOCredential;
                    if (credential != null && credential.Cardholder != Guid.Empty)
                        parents.Add(credential.Cardholder);

                    // A credential with no cardholder, whether the guid is empty or the entity is
                    // not an IBOCredential, goes under the root.
                    if (parents.Count == 0)
                        parents.Add(Guids.SystemConfiguration);

                    return parents;
                }

                default:
                    return base.GetParents(entity);
            }
        }

        /// <see cref="EntityBrowserHierarchicalView.PopulatePrefetchQuery"/>
        protected override void PopulatePrefetchQuery(List<IBOEntity> entities, Sentinel.Common.DataSet.EntityQuery.EntityGuidQuery query)
        {
            base.PopulatePrefetchQuery(entities, query);
            EntityBrowserCardholderViews.PopulatePrefetchQuery(entities, query);
        }

        /// <see cref="EntityBrowserHierarchicalView.PrefetchDependencies"/>
        protected override async Task PrefetchDependencies(List<IBOEntity> entities, CancellationToken ct)
        {
            await EntityBrowserCardholderViews.PrefetchDependencies(entities, Proxy, Dispatcher, ct);
        }

        /// <see cref="EntityBrowserHierarchicalView.UpdateItem"/>
        protected override bool UpdateItem(IBOEntity entity, EntityUpdateInfo update)
        {
            // The base update runs first, and its result is what this method returns, whether or
            // not any items are moved below.
            var updated = base.UpdateItem(entity, update);
            // Re-parenting is checked on relationship changes, and for credentials also on config
            // changes, since a credential's parent comes from its Cardholder property rather than
            // Parents.
            if (update.ValidFlags.HasFlag(ValidFlags.Relationships) ||
                (update.ValidFlags.HasFlag(ValidFlags.Config) && entity.Type == EntityType.Credential))
            {
                var parentIds = GetParents(entity);

                var newParents = new List<BrowserItem>();
                // Only parent items that are already expanded become targets; nothing is added
                // beneath collapsed ones.
                foreach (var parentId in parentIds)
                {
                    IList<BrowserItem> parentItems;
                    // One guid can map to several items, one for each place the entity appears in
                    // the tree.
                    if (TryGetValue(parentId, out parentItems))
                    {
                        foreach (var parentItem in parentItems)
                        {
                            if (parentItem.IsExpanded)
                                newParents.Add(parentItem);
                        }
                    }
                }

                // Maps each expanded parent that no longer qualifies to this entity's item under
                // it; items under collapsed parents are left in place.
                var oldParentToItem = new Dictionary<BrowserItem, BrowserItem>();

                IList<BrowserItem> items;
                if (TryGetValue(entity.EntityGuid, out items))
                {
                    foreach (var item in items)
                    {
                        var itemParent = item.Parent;
                        if (itemParent == null)
                            continue;

                        // A parent that already holds the item is struck from newParents, so
                        // afterwards newParents lists only the places where the item is missing.
                        if (newParents.Contains(itemParent))
                            newParents.Remove(itemParent);
                        else if (itemParent.IsExpanded)
                            oldParentToItem.Add(itemParent, item);
                    }
                }

                foreach (var newParent in newParents)
                {
                    BrowserItem newItem;
                    // The child check keeps a second item from being added under a parent that
                    // already has one.
                    if (!newParent.TryGetChild(entity.EntityGuid, out newItem))
                    {
                        // Built through the presenter's provider rather than directly, so a
                        // derived view's CreateBrowserItem override applies.
                        newItem = Presenter.Provider.CreateBrowserItem(entity);
                        newParent.AddChild(newItem);
                    }
                }

                // Example: a credential moved from cardholder A to B, both expanded: newParents
                // ends as [B], oldParentToItem holds A, so a new item is added under B and the old
                // one removed from A.
                foreach (var item in oldParentToItem)
                {
                    item.Key.RemoveChild(item.Value);
                    // Raised once for each old parent, after its item has been removed.
                    OnRelationRemoved(item.Key);
                }
            }

            return updated;
        }
    }

    /// <summary>
    /// Hidden from editor completion; holds the prefetch logic shared by both cardholder views.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static class EntityBrowserCardholderViews
    {
        public static void PopulatePrefetchQuery(List<IBOEntity> entities, Sentinel.Common.DataSet.EntityQuery.EntityGuidQuery query)
        {
            foreach (var entity in entities)
            {
                // Types other than group, cardholder and credential get no entry at all.
                ValidFlags? requiredProperties = null;
                if (entity.Type == EntityType.CardholderGroup)
                {
                    requiredProperties = ValidFlags.Config | ValidFlags.Relationships;
                }
                else if (entity.Type == EntityType.Cardholder)
                {
                    requiredProperties = ValidFlags.Relationships;
                }
                else if (entity.Type == EntityType.Credential)
                {
                    requiredProperties = ValidFlags.Config;
                }

                if (requiredProperties != null)
                    query.AddQuery(entity.EntityGuid, entity.Type, requiredProperties.Value);
            }
        }

        /// <summary>
        /// Builds one query for direct dependencies, runs it, then repeatedly queries the parent
        /// groups of whatever came back until no new guid remains.
        /// </summary>
        public static async Task PrefetchDependencies(List<IBOEntity> entities, Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy, System.Windows.Threading.Dispatcher dispatcher, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            var query = new Sentinel.Common.DataSet.EntityQuery.EntityGuidQuery();

            foreach (var entity in entities)
            {
                // Every other type falls into the credential branch; the cast there yields null
                // for non-credentials, so they add nothing.
                if (entity.Type == EntityType.CardholderGroup || entity.Type == EntityType.Cardholder)
                {
                    // Prefetch entity's parents.
                    foreach (var parentGuid in entity.Parents)
                    {
                        query.AddQuery(parentGuid,
                            EntityType.CardholderGroup,
                            ValidFlags.References | ValidFlags.Identity | ValidFlags.Relationships | ValidFlags.Validity | ValidFlags.Config);
                    }

                    // Prefetch entity's children.
                    var cardholder = entity as IBOCardholder;
                    // Groups fail this cast, so only cardholders request their credentials.
                    if (cardholder != null)
                    {
                        foreach (var credentialGuid in cardholder.Credentials)
                        {
                            query.AddQuery(credentialGuid,
                                EntityType.Credential,
                                ValidFlags.References | ValidFlags.AdvancedConfig | ValidFlags.Identity | ValidFlags.Validity | ValidFlags.CustomFields | ValidFlags.Format);
                        }
                    }
                }
                else // Credential.
                {
                    // The parent can be null in the case where the cardholder has been deleted but the credential didn't.
                    var credential = entity as IBOCredential;
                    if (credential != null && credential.Cardholder != Guid.Empty)
                    {
                        query.AddQuery(credential.Cardholder,
                            EntityType.Cardholder,
                            ValidFlags.References | ValidFlags.AdvancedConfig | ValidFlags.Identity | ValidFlags.Relationships | ValidFlags.Validity | ValidFlags.Config);
                    }
                }
            }

            // With nothing to fetch, no query is sent, but the method still ends with the
            // dispatcher switch.
            if (query.QueryData.Count > 0)
            {
                // The token is not passed to the query, so cancellation is seen only once each
                // query completes.
                var queryResult = await proxy.EntityManager.EntityQueryAsync(query).NoCapture();

                ct.ThrowIfCancellationRequested();

                // Walks up group ancestry one level per query, so the whole parent chain is loaded
                // before display. Each group is requested at most once, so a cycle in group
                // parents still ends the loop.
                var currentLevelGuids = new List<Guid>(queryResult.Results);
                // Seeded with the first results so those guids are never requested again.
                var requestedGuids = new HashSet<Guid>(currentLevelGuids);
                while (currentLevelGuids.Count > 0)
                {
                    var nextLevelQuery = new Sentinel.Common.DataSet.EntityQuery.EntityGuidQuery();
                    foreach (var entityGuid in currentLevelGuids)
                    {
                        // Credentials and guids that return no entity add nothing; only groups and
                        // cardholders contribute their parents.
                        var entity = proxy.EntityManager.GetEntity<IBOEntity>(entityGuid);
                        if (entity != null)
                        {
                            if (entity.Type == EntityType.CardholderGroup || entity.Type == EntityType.Cardholder)
                            {
                                foreach (var parentGuid in entity.Parents)
                                {
                                    // Add returns false for a guid already requested. Example:
                                    // with G1 parented by G2 and G2 by G1, G1 is skipped on the
                                    // second pass, the next query is empty and the loop breaks.
                                    if (!requestedGuids.Add(parentGuid))
                                        continue;
                                    nextLevelQuery.AddQuery(parentGuid,
                                        EntityType.CardholderGroup,
                                        ValidFlags.References | ValidFlags.Identity | ValidFlags.Relationships | ValidFlags.Validity | ValidFlags.Config);
                                }
                            }
                        }
                    }

                    // No new parents at this level means the whole chain has been requested.
                    if (nextLevelQuery.QueryData.Count <= 0)
                        break; // Query is finished.

                    queryResult = await proxy.EntityManager.EntityQueryAsync(nextLevelQuery).NoCapture();
                    ct.ThrowIfCancellationRequested();

                    // Go to the next level.
                    currentLevelGuids = queryResult.Results;
                }
            }

            // Runs last, after every query, so the caller resumes through the given dispatcher.
            await Threading.Tasks.TaskEx.SwitchToThread(dispatcher);
        }
    }
}
