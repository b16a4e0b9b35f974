/*
 * Shows cardholders, cardholder groups and credentials under partitions, with the system
 * configuration as the single root. Partition entities get their own item type, and other entities
 * are handed to the partition view this class derives from. Parent lookup places each cardholder
 * or group under its parent groups. It also places it under only those of its own partitions that
 * no loaded parent group already belongs to. Credentials follow the same rule with their
 * cardholder. Prefetching goes through a static helper that is shared with the non-partition
 * cardholder view.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Cardholder browser view that shows a cardholder-oriented view of partitions and cardholders
    /// </summary>
    public sealed class EntityBrowserCardholderPartitionView : EntityBrowserPartitionView
    {
        /// <see cref="EntityBrowserView.DefaultEntityTypes" />
        public override IEntityTypeCollectionData DefaultEntityTypes => new EntityTypeCollectionData
        {
            { EntityType.SystemConfiguration, Array.Empty<byte>() },
            { EntityType.Partition          , Array.Empty<byte>() },
            { EntityType.Cardholder         , Array.Empty<byte>() },
            { EntityType.CardholderGroup    , Array.Empty<byte>() },
            { EntityType.Credential         , Array.Empty<byte>() },
        };

        /// <see cref="EntityBrowserPartitionView.CreateBrowserItem"/>
        public override BrowserItem CreateBrowserItem(IBOEntity entity)
        {
            // Only partitions get the cardholder-specific item; every other type, cardholders
            // included, gets the base partition view's item.
            switch (entity.Type)
            {
                case EntityType.Partition:
                    return new CardholderViewPartitionItem(Workspace, Presenter, entity as IBOPartition);

                default:
                    return base.CreateBrowserItem(entity);
            }
        }

        /// <see cref="EntityBrowserView.IsSelectable"/>
        public override bool IsSelectable(BrowserItem item)
        {
            // Cardholders, groups and credentials, plus any type a refresh filter has requested,
            // are selectable here whatever the base view would say; other types fall back to the
            // base rule.
            if (m_SelectableEntityTypes.Contains(item.Type))
                return true;

            return base.IsSelectable(item);
        }

        /// <see cref="EntityBrowserView.RefreshAsync(EntityBrowserFilter,CancellationToken) "/>
        public override async Task RefreshAsync(EntityBrowserFilter filter, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            // Filter types are only ever added to the set, never removed, so a type requested by
            // one refresh stays selectable through later refreshes with narrower filters.
            foreach (var entityType in filter.EntityTypes)
            {
                if (!m_SelectableEntityTypes.Contains(entityType))
                    m_SelectableEntityTypes.Add(entityType, Array.Empty<byte>());
            }

            await base.RefreshAsync(filter, ct);
            // Checked again after the base finishes, so a refresh cancelled while the base was
            // running ends with OperationCanceledException instead of completing normally.
            ct.ThrowIfCancellationRequested();
        }

        /// <see cref="EntityBrowserProvider.CreateRootItems "/>
        protected override List<BrowserItem> CreateRootItems()
        {
            var items = new List<BrowserItem>();

            // A null system configuration yields an empty root list.
            var config = Proxy.EntityManager.SystemConfiguration;
            if (config != null)
                items.Add(new CardholderViewSystemConfigPartitionBrowserItem(Workspace, Presenter, config));

            return items;
        }

        /// <see cref="EntityBrowserHierarchicalView.GetChildren " />
        protected override List<Guid> GetChildren(IBOEntity entity)
        {
            var cardholder = entity as IBOCardholder;
            // A cardholder's children are its credentials; any other entity uses the base
            // hierarchy's children.
            return cardholder != null ? cardholder.Credentials : base.GetChildren(entity);
        }

        /// <see cref="EntityBrowserHierarchicalView.GetParents " />
        protected override List<Guid> GetParents(IBOEntity entity)
        {
            switch (entity.Type)
            {
                case EntityType.Cardholder:
                case EntityType.CardholderGroup:
                {
                    // Direct parent groups always come first in the result, and any partitions are
                    // appended after them.
                    var parents = new List<Guid>(entity.Parents);

                    // Start from every partition the entity belongs to, then drop those that a
                    // parent group also belongs to, because the entity already appears there
                    // beneath that group. Example: a cardholder in P1 and P2 whose parent group G
                    // is in P1 gets parents [G, P2].
                    var ancestorPartitions = new List<Guid>(entity.Partitions);
                    foreach (var parentGuid in parents)
                    {
                        // A group that comes back null removes nothing, so the entity then also
                        // appears directly under that group's partitions.
                        var parentGroup = Proxy.EntityManager.GetEntity<IBOEntity>(parentGuid, EntityType.CardholderGroup, ValidFlags.References);
                        if (parentGroup != null)
                        {
                            foreach (var parentPartitionGuid in parentGroup.Partitions)
                            {
                                if (ancestorPartitions.Contains(parentPartitionGuid))
                                    ancestorPartitions.Remove(parentPartitionGuid);
                            }
                        }
                    }

                    parents.AddRange(ancestorPartitions);
                    return parents;
                }
                case EntityType.Credential:
                {
                    // A credential's only possible entity parent is its cardholder; Parents is not
                    // read for credentials.
                    var parents = new List<Guid>();

                    var credential = entity as IBOCredential;
                    // An empty guid means no cardholder, so the credential is placed only under
                    // its own partitions.
                    if (credential != null && credential.Cardholder != Guid.Empty)
                        parents.Add(credential.Cardholder);

                    // Same subtraction as for groups: a credential in P1 whose cardholder is also
                    // in P1 appears only under the cardholder, not directly under P1.
                    var ancestorPartitions = new List<Guid>(entity.Partitions);
                    foreach (var parentGuid in parents)
                    {
                        var parentCardholder = Proxy.EntityManager.GetEntity<IBOEntity>(parentGuid, EntityType.Cardholder, ValidFlags.References);
                        if (parentCardholder != null)
                        {
                            foreach (var parentPartitionGuid in parentCardholder.Partitions)
                            {
                                if (ancestorPartitions.Contains(parentPartitionGuid))
                                    ancestorPartitions.Remove(parentPartitionGuid);
                            }
                        }
                    }

                    parents.AddRange(ancestorPartitions);
                    return parents;
                }

                // Unlike the plain cardholder view, an entity with no parents here gets no
                // fallback to the system configuration.
                default:
                    return base.GetParents(entity);
            }
        }

        /// <see cref="EntityBrowserHierarchicalView.PopulatePrefetchQuery" />
        protected override void PopulatePrefetchQuery(List<IBOEntity> entities, Sentinel.Common.DataSet.EntityQuery.EntityGuidQuery query)
        {
            base.PopulatePrefetchQuery(entities, query);
            // Base entries are added first; the helper then adds per-type property requests on
            // top.
            EntityBrowserCardholderViews.PopulatePrefetchQuery(entities, query);
        }

        /// <see cref="EntityBrowserHierarchicalView.PrefetchDependencies" />
        protected override async Task PrefetchDependencies(List<IBOEntity> entities, CancellationToken ct)
        {
            // Only the shared helper runs here; the base PrefetchDependencies is not called.
            await EntityBrowserCardholderViews.PrefetchDependencies(entities, Proxy, Dispatcher, ct);
        }

        /// <summary>
        /// Seed of always-selectable types; RefreshAsync grows this set with each filter's types.
        /// </summary>
        private readonly IEntityTypeCollectionData m_SelectableEntityTypes = new EntityTypeCollectionData
        {
            { EntityType.Cardholder     , Array.Empty<byte>() },
            { EntityType.CardholderGroup, Array.Empty<byte>() },
            { EntityType.Credential     , Array.Empty<byte>() },
        };
    }
}
