/*
 * Presents users and user collections grouped under the system configuration and partitions. The
 * only root item is the system configuration, partitions get UsersViewPartitionItem nodes, and
 * GetParents places each user under its parent collections plus any partition not already reached
 * through them. m_SelectableEntityTypes starts with users and user collections and grows with each
 * filter passed to RefreshAsync; IsSelectable consults it before deferring to the base.
 * PrefetchDependencies loads the chain of parent user collections one level at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.DSProxy;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Windows.Data.EntityBrowser;
#pragma warning disable 649

namespace Lantedor.Platform.Windows.Controls
{
    public sealed class EntityBrowserUsersPartitionView : EntityBrowserPartitionView
    {
        /// <summary>
        /// Entries are only ever added, so types from earlier filters stay selectable after later
        /// refreshes.
        /// </summary>
        private readonly IEntityTypeCollectionData m_SelectableEntityTypes = new EntityTypeCollectionData()
        {
            {EntityType.User, new byte[] { }},
            {EntityType.UserCollection, new byte[] { }}
        };

        public override IEntityTypeCollectionData DefaultEntityTypes
        {
            get
            {
                return new EntityTypeCollectionData
                {
                    {EntityType.SystemConfiguration,       new byte[] { }},
                    {EntityType.Partition,  new byte[] { }},
                    {EntityType.User,  new byte[] { }},
                    {EntityType.UserCollection,  new byte[] { }},
                };
            }
        }

        public override BrowserItem CreateBrowserItem(IBOEntity entity)
        {
            EntityType entityType = entity.Type;
            switch (entityType)
            {
                case EntityType.Partition:
                    return new UsersViewPartitionItem(Workspace, Presenter, entity as IBOPartition);
                default:
                    return base.CreateBrowserItem(entity);
            }
        }

        /// <summary>
        /// Types in the selectable set are selectable without consulting the base. Because result
        /// is always true, every other type gets the base answer.
        /// </summary>
        public override bool IsSelectable(BrowserItem item)
        {
            bool result = true;

            if (m_SelectableEntityTypes.Contains(item.Type))
            {
                return result;
            }

            return base.IsSelectable(item) && result;
        }

        public override async Task RefreshAsync(EntityBrowserFilter filter, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            // Types are merged before the base refresh runs, so the new filter's types already
            // count as selectable during that refresh.
            foreach (EntityType ent in filter.EntityTypes)
            {
                if (!m_SelectableEntityTypes.Contains(ent))
                {
                    m_SelectableEntityTypes.Add(ent, new byte[] { });
                }
            }

            await base.RefreshAsync(filter, ct);

            ct.ThrowIfCancellationRequested();
        }

        /// <summary>
        /// An empty list is returned when the proxy has no system configuration.
        /// </summary>
        protected override List<BrowserItem> CreateRootItems()
        {
            List<BrowserItem> rootItems = new List<BrowserItem>();

            var sysConfig = Proxy.EntityManager.SystemConfiguration;
            if (sysConfig != null)
            {
                rootItems.Add(new UsersViewSystemConfigPartitionBrowserItem(Workspace, Presenter, sysConfig));
            }

            return rootItems;
        }

        /// <summary>
        /// Example: a user in partitions A and B whose parent collection is in A gets the parents
        /// [collection, B]. It is then not shown directly under A as well as inside the collection.
        /// </summary>
        protected override List<Guid> GetParents(IBOEntity entity)
        {
            var entityType = entity.Type;
            if (entityType == EntityType.User ||
                entityType == EntityType.UserCollection)
            {
                List<Guid> parents = entity.Parents.ToList();
                List<Guid> postFilteringParents = entity.Partitions.ToList();

                foreach (Guid parent in parents)
                {
                    // A parent that cannot be loaded as a user collection removes no partition.
                    IBOEntity parentEntity = Proxy.EntityManager.GetEntity<IBOEntity>(parent, EntityType.UserCollection, ValidFlags.Hierarchy);
                    if (parentEntity != null)
                    {
                        foreach (Guid partitionPart in parentEntity.Partitions)
                        {
                            if (postFilteringParents.Contains(partitionPart))
                            {
                                postFilteringParents.Remove(partitionPart);
                            }
                        }
                    }
                }

                parents.AddRange(postFilteringParents);
                return parents;
            }

            return base.GetParents(entity);
        }

        /// <summary>
        /// Each pass queries the parents of the current guids as user collections and continues
        /// with the returned guids, climbing one level per pass until no parents are found.
        /// </summary>
        protected override async Task PrefetchDependencies(List<IBOEntity> entities, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            List<Guid> boEntities = entities.Select(entity => entity.EntityGuid).ToList();

            while (boEntities.Count > 0)
            {
                var query = new EntityGuidQuery();

                foreach (var boEntity in boEntities)
                {
                    var privilegedEntity = Proxy.EntityManager.GetEntity<IBOPrivilegedEntity>(boEntity);
                    if (privilegedEntity == null)
                    {
                        continue;
                    }

                    foreach (var parent in privilegedEntity.Parents)
                    {
                        query.AddQuery(parent, EntityType.UserCollection,
                            ValidFlags.Security | ValidFlags.Construction | ValidFlags.Hierarchy | ValidFlags.Credentials | ValidFlags.Connectivity);
                    }
                }

                // Stops when no entity in this pass had a parent, including when no guid loaded as
                // a privileged entity.
                if (query.QueryData.Count <= 0)
                {
                    break;
                }

                var result = await Proxy.EntityManager.EntityQueryAsync(query);
                ct.ThrowIfCancellationRequested();
                boEntities = result.Results;
            }
        }
    }
}
