/*
 * Shows entities grouped by partition, with the system configuration as the single root.
 * GetParents rewrites each non-partition entity's parents. The entity then appears under its
 * direct hierarchical parents and under only those of its partitions that none of its ancestors
 * belongs to. Types are selectable if they are hierarchical (other than system configuration) or
 * were named by a filter passed to RefreshAsync, and this set only grows. PrefetchDependencies
 * walks up the parent chain one level at a time so each ancestor's standard, icon and children
 * data is cached, then returns to the dispatcher thread.
 */
namespace Lantedor.Platform.Windows.Controls;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Platform.Common.Core;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Windows.Data.EntityBrowser;
using Lantedor.Threading.Tasks;
using Extensions = Lantedor.Extensions.ObjectExtensions;

/// <summary>
/// Displays the the entire tree of Partitions
/// </summary>
public sealed class EntityBrowserLogicalPartitionView : EntityBrowserPartitionView
{
    /// <summary>
    /// The set belongs to this instance. RefreshAsync adds to it and nothing here removes from it,
    /// so types from earlier filters stay selectable.
    /// </summary>
    private readonly IEntityTypeCollectionData m_selectableEntityTypes =
        new EntityTypeCollectionData(GlobalTypes.HierarchichalEntityTypes.Except(Extensions.ObjectToList(EntityType.SystemConfiguration)));

    public override IEntityTypeCollectionData DefaultEntityTypes
    {
        get
        {
            // The collection is built anew on each get, so a caller that changes it does not
            // affect later reads.
            EntityTypeCollectionData entityTypes = new EntityTypeCollectionData(GlobalTypes.HierarchichalEntityTypes);
            entityTypes.Add(EntityType.Partition);
            // Schedule is removed and added back with an extra byte array argument, replacing the
            // entry the hierarchical set held for it.
            entityTypes.Remove(EntityType.Schedule);
            entityTypes.Add(EntityType.Schedule, new byte[] { 4 });
            return entityTypes;
        }
    }

    public EntityBrowserLogicalPartitionView()
    {
    }

    public override BrowserItem CreateBrowserItem(IBOEntity entity)
    {
        switch (entity.Type)
        {
            // Partitions and areas get item types specific to this view; every other type uses the
            // base factory.
            case EntityType.Partition: return new LogicalViewPartitionItem(Workspace, Presenter, entity as IBOPartition);
            case EntityType.Area:      return new LogicalPartitionViewAreaItem(Workspace, Presenter, entity as IBOArea);
        }
        return base.CreateBrowserItem(entity);
    }

    public override bool IsSelectable(BrowserItem item)
    {
        // A type in the set is selectable whatever the base rule says; otherwise the base decides.
        if (m_selectableEntityTypes.Contains(item.Type))
        {
            return true;
        }
        return base.IsSelectable(item);
    }

    public override async Task RefreshAsync(EntityBrowserFilter filter, CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();
        // Filter types are added before the base refresh, so the items it builds are already
        // selectable.
        foreach (EntityType entityType in filter.EntityTypes)
        {
            if (!m_selectableEntityTypes.Contains(entityType))
            {
                m_selectableEntityTypes.Add(entityType);
            }
        }

        await base.RefreshAsync(filter, ct);
        // A cancellation that arrives during the base refresh is raised here even if the base
        // finished.
        ct.ThrowIfCancellationRequested();
    }

    protected override List<BrowserItem> CreateRootItems()
    {
        List<BrowserItem> rootItems = new List<BrowserItem>();

        // Add system configuration item
        var boSystemConfig = Proxy.EntityManager.SystemConfiguration;
        // With no system configuration the view has no root items.
        if (boSystemConfig != null)
        {
            rootItems.Add(new LogicalViewSystemConfigPartitionItem(Workspace, Presenter, boSystemConfig));
        }

        return rootItems;
    }

    protected override List<Guid> GetParents(IBOEntity entity)
    {
        // Partitions keep the base parent list.
        if (entity.Type != EntityType.Partition)
        {
            // Adding Partitions on top of parents. This will make the logic view appear correctly.

            List<Guid> hierarchicalParents = new List<Guid>(entity.HierarchicalParents);
            List<Guid> partitions = new List<Guid>(entity.Partitions);

            // Depth-first walk over all ancestors, starting from the direct parents.
            Stack<Guid> parentsToInspect = new Stack<Guid>(hierarchicalParents);
            while (parentsToInspect.Count > 0)
            {
                var parent = parentsToInspect.Pop();
                // Removing the system configuration from hierarchicalParents only changes the list
                // when it is a direct parent, since deeper ancestors are never added to that list.
                if (parent == Lantedor.Synergis.Common.Guids.SystemConfiguration)
                {
                    // System configuration is not an actual entity and cannot have partitions.
                    hierarchicalParents.Remove(parent);
                    continue;
                }

                // Only partition data is requested. An ancestor the entity manager does not return
                // is skipped, and so are its own ancestors.
                var entityWithPartitons = Proxy.EntityManager.GetEntity<IBOEntity>(parent, EntityType.Unknown, ValidFlags.Partitions); // Only need partition properties and the rest is physical
                if (entityWithPartitons != null)
                {
                    // We never want to show the partitions for the parent. Some entity such as Areas
                    // are automatically considered as a parent of the entities that contains them.
                    // However, what we want is to organize the bindings based on the actual partitions.
                    foreach (var partition in entityWithPartitons.Partitions)
                    {
                        if (partitions.Contains(partition))
                        {
                            // This can by a side effect of properties.
                            partitions.Remove(partition);
                        }
                    }

                    foreach (var hierarchicalParent in entityWithPartitons.HierarchicalParents)
                    {
                        parentsToInspect.Push(hierarchicalParent);
                    }
                }
            }

            // Example: an entity in partitions P1 and P2 whose parent area A is in P1 yields [A,
            // P2]. It then shows under A and directly under P2, but not a second time under P1.
            hierarchicalParents.AddRange(partitions);

            return hierarchicalParents;
        }

        return base.GetParents(entity);
    }

    /// <inheritdoc />
    protected override void PopulatePrefetchQuery(List<IBOEntity> entities, EntityGuidQuery query)
    {
        // The base query is filled first; the calls below add type-specific flags for areas, DVR
        // units and lane units.
        base.PopulatePrefetchQuery(entities, query);

        foreach (var entity in entities)
        {
            if (entity.Type == EntityType.Area)
            {
                // Only child entities connected with area as parent, taking into account that
                // an area can be in more than one partition.
                query.AddQuery(entity.EntityGuid, entity.Type, ValidFlags.Children | ValidFlags.HierarchicalChildren
                    | ValidFlags.Partitions | ValidFlags.Partitions | ValidFlags.DontBreakHierarchicalBranch);
            }
            else if (entity.Type == EntityType.DvrUnit)
            {
                query.AddQuery(entity.EntityGuid, entity.Type, ValidFlags.IPAddress);
            }
            else if (entity.Type == EntityType.LaneUnit)
            {
                query.AddQuery(entity.EntityGuid, entity.Type, ValidFlags.Guids);
            }
        }
    }

    /// <inheritdoc />
    protected override async Task PrefetchDependencies(List<IBOEntity> entities, CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();

        // The walk starts with the loaded entities themselves, and each pass moves one level up.
        var guidsToQuery = entities.Select(entity => entity.EntityGuid).ToList();

        while (guidsToQuery.Count != 0)
        {
            // Download Standard + HierarchicalParents of all the loaded entities.
            await PrefetchHelper.PrefetchEntitiesStandardAsync(Proxy, guidsToQuery, ValidFlags.Standard | ValidFlags.HierarchicalParents).NoCapture();

            EntityGuidQuery parentsQuery = new EntityGuidQuery();
            foreach (var id in guidsToQuery)
            {
                var entity = Proxy.EntityManager.GetEntity<IBOEntity>(id);
                if (entity == null)
                {
                    continue;
                }

                // Parents not yet known to the entity manager are left out of this pass's query.
                foreach (var parent in entity.HierarchicalParents)
                {
                    var parentEntity = Proxy.EntityManager.GetEntity<IBOEntity>(parent);
                    if (parentEntity != null)
                    {
                        // Used by internal implementation of HasChildren
                        parentsQuery.AddQuery(parentEntity.EntityGuid, parentEntity.Type, ValidFlags.Standard | ValidFlags.Icon | ValidFlags.Children);
                    }
                }
            }

            // The loop stops once a level has no known parent left to fetch.
            if (parentsQuery.QueryData.Count <= 0)
            {
                break;
            }

            var result = await Proxy.EntityManager.EntityQueryAsync(parentsQuery).NoCapture();
            ct.ThrowIfCancellationRequested();

            // The guids returned by the parent query become the next level, whose own parents are
            // fetched on the next pass.
            guidsToQuery = result.Results;
        }

        // The awaits above used NoCapture, so this switches back to the Dispatcher thread before
        // the method completes.
        await TaskEx.SwitchToThread(Dispatcher);
    }
}
