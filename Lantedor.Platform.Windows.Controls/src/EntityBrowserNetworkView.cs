/*
 * Shows a hierarchical entity tree rooted at the system's default network, limited by default to
 * System, Server, Role and Network entities. CreateRootItems resolves the default network from the
 * system configuration and returns one DefaultNetworkBrowserItem for it, or no roots if that
 * entity cannot be fetched. That item fills its children from the network's hierarchical children
 * each time it expands. When an update reports changed children or relationships, UpdateItem
 * re-expands the expanded items that show the entity and updates the parents of collapsed ones.
 * Prefetch queries also ask for buffer size data on network entities.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls
{
    public class EntityBrowserNetworkView : EntityBrowserHierarchicalView
    {
        /// <summary>
        /// Static list shared by every instance of this view; it starts empty.
        /// </summary>
        public static List<ApplicationType> ApplicationTypes => s_applicationTypes;
        /// <summary>
        /// The same static collection is returned for every instance, so any change made to it is
        /// seen by all network views.
        /// </summary>
        public override IEntityTypeCollectionData DefaultEntityTypes => s_entityTypes;

        protected override bool UpdateItem(IBOEntity entity, EntityBrowserProvider.EntityUpdateInfo update)
        {
            // The base update runs first, and its return value is passed back unchanged whatever
            // the tree refresh below does.
            var result = base.UpdateItem(entity, update);

            if (update.ValidFlags.HasFlag(ValidFlags.Children) || update.ValidFlags.HasFlag(ValidFlags.Relationships))
            {
                // Gets every browser item currently showing this entity; if none exist, there is
                // nothing in the tree to refresh.
                if (!TryGetValue(entity.EntityGuid, out var items))
                {
                    return result;
                }

                // Loops over a copy so that changes the expand or update calls make to the stored
                // list cannot disturb the iteration.
                items = new List<BrowserItem>(items);
                foreach (var item in items)
                {
                    if (item.IsExpanded)
                    {
                        // While a search filter is active, only items under a search result are
                        // re-expanded, so matching branches get fresh children and the rest of the
                        // filtered tree stays untouched.
                        if (!IsFiltered || EntityBrowserPresenter.IsUnderSearchResult(item))
                        {
                            item.BeginCompleteExpand();
                        }
                    }
                    else
                    {
                        // A collapsed item is not re-expanded; its parent, if it has one, is
                        // updated instead.
                        item.Parent?.Update();
                    }
                }
            }

            return result;
        }

        protected override List<BrowserItem> CreateRootItems()
        {
            var list = new List<BrowserItem>();

            var systemConfiguration = Proxy.EntityManager.SystemConfiguration;
            // The default network guid comes from the system configuration; if GetEntity returns
            // null for it, the view has no root items.
            var networkConfigGuid = systemConfiguration.DefaultNetwork;
            var networkConfig = Proxy.EntityManager.GetEntity<IBONetwork>(networkConfigGuid);

            if (networkConfig != null)
            {
                list.Add(new DefaultNetworkBrowserItem(Workspace, Presenter, networkConfig));
            }

            return list;
        }

        protected override void PopulatePrefetchQuery(List<IBOEntity> entities, EntityGuidQuery query)
        {
            // The base adds its own queries first; this step only adds a BufferSize request for
            // each network entity in the batch.
            base.PopulatePrefetchQuery(entities, query);

            foreach (var entity in entities)
            {
                if (entity.Type == EntityType.Network)
                {
                    query.AddQuery(entity.EntityGuid, entity.Type, ValidFlags.BufferSize);
                }
            }
        }

        public sealed class DefaultNetworkBrowserItem : NetworkBrowserItem
        {
            public DefaultNetworkBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBONetwork boDefaultNetwork)
                : base(workspace, presenter, boDefaultNetwork)
            {
            }

            protected override Task<HashSet<Guid>> InternalExpandAsync(CancellationToken ct)
            {
                ct.ThrowIfCancellationRequested();

                var systemConfiguration = Proxy.EntityManager.SystemConfiguration;
                var networkConfigGuid = systemConfiguration.DefaultNetwork;
                var networkConfig = Proxy.EntityManager.GetEntity<IBONetwork>(networkConfigGuid);

                // Looks the default network up again at expand time instead of using the entity
                // given to the constructor, and returns an empty set when it is not found.
                return Task.FromResult(networkConfig != null ? new HashSet<Guid>(networkConfig.HierarchicalChildren) : new HashSet<Guid>());
            }
        }

        private static readonly List<ApplicationType> s_applicationTypes = new List<ApplicationType>();
        private static readonly IEntityTypeCollectionData s_entityTypes = new EntityTypeCollectionData
        {
            { EntityType.System, Array.Empty<byte>() },
            { EntityType.Server, Array.Empty<byte>() },
            { EntityType.Role, Array.Empty<byte>() },
            { EntityType.Network, Array.Empty<byte>() },
        };
    }
}
