/*
 * Builds the logical browser tree, with the system configuration at the root and hierarchical
 * entities placed under their hierarchical parents. IPDevicePoint is kept to subtype 4 both in the
 * default types and in search queries, and expansion always adds the system configuration and area
 * so that containers can be shown. Proxy add events from local updates insert new entities under
 * each of their parents or under the system configuration. Checking items and prefetching both
 * climb the hierarchy in rounds of proxy queries, with each round's results feeding the next, and
 * then switch back to the Dispatcher thread.
 */
using Lantedor.Epsilon.Common.Interfaces;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Events;
using Lantedor.Synergis.Common.Interfaces.EntityBrowser;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Lantedor.Platform.Windows.Controls
{
    public class EntityBrowserLogicalView : EntityBrowserPrivilegedView
    {
        #region Default Types

        public override IEntityTypeCollectionData DefaultEntityTypes
        {
            get
            {
                var entityTypes = new EntityTypeCollectionData(GlobalTypes.HierarchichalEntityTypes);
                // Explicitly restrict the detail type to a single subtype.
                entityTypes.Remove(EntityType.IPDevicePoint);
                // The second argument is the subtype. The value 4 is also used in
                // OnBeforeSearchQueryLaunched, so the two must stay in step.
                entityTypes.Add(EntityType.IPDevicePoint, 4);
                return entityTypes;
            }
        }

        #endregion Default Types

        #region Overrides

        public override void OnBeforeSearchQueryLaunched(EntityPageQuery query)
        {
            base.OnBeforeSearchQueryLaunched(query);
            // Remove detail types from searches.
            if ((query.EntityTypes.Contains(EntityType.IPDevicePoint)))
            {
                // Clearing the subtypes and then adding subtype 4 gives searches the same
                // IPDevicePoint restriction as DefaultEntityTypes, whatever subtypes the caller
                // put in the query.
                query.EntityTypes.ClearSubtypes(EntityType.IPDevicePoint);
                query.EntityTypes.Add(EntityType.IPDevicePoint, 4);
            }
        }

        protected override async Task OnProxyEntityAdded(EntityAddedEventArgs e)
        {
            // The base handler runs first. Events that are not local updates, or that arrive while
            // the tree has no items, are not handled here.
            await base.OnProxyEntityAdded(e);
            // Check for new items
            if (Proxy != null && e.IsLocalUpdate && Items.Any())
            {
                // Each pair is (new entity, parent to insert it under). An entity with several
                // hierarchical parents gives one pair per parent, so it appears under each of
                // them.
                List<KeyValuePair<Guid, Guid>> lstNewItems = new List<KeyValuePair<Guid, Guid>>();
                foreach (EventInsertData evEntry in e.Updates)
                {
                    // Add the item
                    if (GlobalTypes.HierarchichalEntityTypes.Contains(evEntry.EntityType) && EntityTypes.Contains(evEntry.EntityType))
                    {
                        Guid guidNewItem = evEntry.EntityGuid;
                        IBOEntity newEntity = Proxy.EntityManager.GetEntity<IBOEntity>(guidNewItem);
                        if (newEntity != null && !newEntity.HiddenFromUI)
                        {
                            // An entity with no hierarchical parents is inserted under the system
                            // configuration only if the configuration lists it among its
                            // hierarchical children; otherwise it is not inserted.
                            if (newEntity.HierarchicalParents.Count == 0)
                            {
                                IBOSystemConfiguration systemConfiguration = Proxy.EntityManager.SystemConfiguration;
                                if (systemConfiguration != null)
                                {
                                    List<Guid> systemConfigurationChildren = systemConfiguration.HierarchicalChildren;
                                    if (systemConfigurationChildren != null && systemConfigurationChildren.Contains(guidNewItem))
                                    {
                                        lstNewItems.Add(new KeyValuePair<Guid, Guid>(guidNewItem, Guids.SystemConfiguration));
                                    }
                                }
                            }
                            else
                            {
                                foreach (Guid guidParent in newEntity.HierarchicalParents)
                                {
                                    lstNewItems.Add(new KeyValuePair<Guid, Guid>(guidNewItem, guidParent));
                                }
                            }
                        }
                    }
                }

                if (lstNewItems.Count > 0)
                {
                    // Entities are prefetched before InsertItems builds their items. A key repeats
                    // once per parent when an entity has several parents.
                    await PrefetchEntitiesAsync(from i in lstNewItems select i.Key);
                    InsertItems(lstNewItems);
                }
            }
        }

        public override IEntityTypeCollectionData ExpandEntityTypes(IEntityTypeCollectionData entityTypes)
        {
            IEntityTypeCollectionData expandedTypes = base.ExpandEntityTypes(entityTypes);

            // Ensure that the containers of the access points are expanded
            if (expandedTypes.Contains(EntityType.AccessPoint, 1))
            {
                // Door and Elevator are added only when AccessPoint with subtype 1 is present in
                // the expanded set.
                expandedTypes.AddRange(new EntityTypeCollectionData {
                    { EntityType.Door },
                    { EntityType.Elevator },
                });
            }

            // The logical tree needs to be able to see its containers since it constructs the tree.
            expandedTypes.AddRange(new EntityTypeCollectionData
            {
                { EntityType.SystemConfiguration },
                { EntityType.Area },
            });

            return expandedTypes;
        }

        /// <summary>
        /// When the view is not filtered, climbs up from every checked and unchecked entity one
        /// level per round. Each round asks for the hierarchical parents of the current set with
        /// Initialized and HierarchyParents, and the query's results become the next set. Entities
        /// and parents that the entity manager does not hold are skipped. The original lists, not
        /// the walked ancestors, are passed to the base call.
        /// </summary>
        public override async Task<bool> SetCheckedItemsAsync(IEnumerable<Guid> checkedItems, IEnumerable<Guid> uncheckedItems, System.Threading.CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            List<Guid> checks = new List<Guid>();
            if (checkedItems != null)
                checks.AddRange(checkedItems);
            if (uncheckedItems != null)
                checks.AddRange(uncheckedItems);

            if (!IsFiltered)
            {
                // The null-conditional also ends the loop if a query returns null Results.
                while (checks?.Count > 0)
                {
                    var query = new EntityGuidQuery();

                    foreach (var checkItem in checks)
                    {
                        var checkEntity = Proxy.EntityManager.GetEntity<IBOEntity>(checkItem);

                        if (checkEntity != null)
                        {
                            foreach (var parentGuid in checkEntity.HierarchicalParents)
                            {
                                IBOEntity parentEntity = Proxy.EntityManager.GetEntity<IBOEntity>(parentGuid);
                                if (parentEntity != null)
                                {
                                    ValidFlags neededFlags =
                                        ValidFlags.Initialized |             // Initialized tells us if the entity is not modified and fully loaded.
                                        ValidFlags.HierarchyParents;         // Hierarchical parents tells us that we should get the entities parents.

                                    query.AddQuery(parentEntity.EntityGuid, parentEntity.Type, neededFlags);
                                }
                            }
                        }
                    }

                    // This ends the walk without sending an empty query, for example once the
                    // current set has no hierarchical parents left in the entity manager.
                    if (query.QueryData.Count <= 0)
                        break;

                    var queryResult = await Proxy.EntityManager.EntityQueryAsync(query).NoCapture();
                    ct.ThrowIfCancellationRequested();
                    checks = queryResult.Results;
                }

            }
            // The proxy awaits above use NoCapture, so this switch makes sure the base call runs
            // on the Dispatcher thread.
            await TaskEx.SwitchToThread(Dispatcher);
            return await base.SetCheckedItemsAsync(checkedItems, uncheckedItems, ct);
        }

        protected override List<BrowserItem> CreateRootItems()
        {
            // The root is the system configuration when the entity manager has one; otherwise the
            // list is empty.
            var items = new List<BrowserItem>();

            if (Proxy.EntityManager.SystemConfiguration != null)
            {
                items.Add(new SystemConfigurationBrowserItem(Workspace, Presenter, Proxy.EntityManager.SystemConfiguration));
            }

            return items;
        }

        protected override List<Guid> GetParents(IBOEntity entity)
        {
            var parents = base.GetParents(entity);

            // ACAPoints don't update their containers
            if (entity is IBOAccessPoint point)
            {
                // Just add ourselves to our container's children
                if (point.ParentAccessPointType == EntityType.Door)
                {
                    // The door or elevator GUID is read from the access point itself. Any other
                    // ParentAccessPointType leaves the base parents unchanged.
                    parents.Add(point.Door);
                }
                else if (point.ParentAccessPointType == EntityType.Elevator)
                {
                    parents.Add(point.Elevator);
                }
            }

            return parents;
        }

        protected override void PopulatePrefetchQuery(List<IBOEntity> entities, EntityGuidQuery query)
        {
            // The entries are added after the base ones. Areas get the broadest flags, including
            // children and BO links, doors get only Children, and cameras get only the sanitized
            // initial load; other types get nothing extra here.
            base.PopulatePrefetchQuery(entities, query);

            // To allow UI directory filtering we also prefetch hierarchical parents of some entites.
            foreach (IBOEntity entity in entities)
            {
                if (entity.Type == EntityType.Area)
                {
                    query.AddQuery(entity.EntityGuid, entity.Type, ValidFlags.UISanitizedInitialized | ValidFlags.Children | ValidFlags.BOChildren | ValidFlags.BOParents);
                }
                else if (entity.Type == EntityType.Door)
                {
                    query.AddQuery(entity.EntityGuid, entity.Type, ValidFlags.Children);
                }
                else if (entity.Type == EntityType.Camera)
                {
                    query.AddQuery(entity.EntityGuid, entity.Type, ValidFlags.UISanitizedInitialized);
                }
            }
        }

        /// <summary>
        /// Uses the same upward walk as SetCheckedItemsAsync, but starts from the given entities
        /// and asks for fuller data on each parent: basic data, members, children, both hierarchy
        /// directions and owners. Unlike that method it runs with no IsFiltered check, and it
        /// always ends on the Dispatcher thread.
        /// </summary>
        protected override async Task PrefetchDependencies(List<IBOEntity> entities, System.Threading.CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            var parentsToFetch = entities.Select(entity => entity.EntityGuid).ToList();

            // The loop ends when a query returns no results, or when a round finds none of its
            // parents in the entity manager.
            while (parentsToFetch.Count != 0)
            {
                var query = new EntityGuidQuery();

                foreach (Guid parentToFetch in parentsToFetch)
                {
                    IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(parentToFetch);
                    // Get hierarchical parents to prefetch
                    if (entity != null)
                    {
                        foreach (Guid parentGuid in entity.HierarchicalParents)
                        {
                            IBOEntity parentEntity = Proxy.EntityManager.GetEntity<IBOEntity>(parentGuid);
                            if (parentEntity != null)
                            {
                                ValidFlags neededFlags =
                                    ValidFlags.Basic |
                                    ValidFlags.Members |
                                    ValidFlags.Children |
                                    ValidFlags.HierarchyChildren |
                                    ValidFlags.HierarchyParents |
                                    ValidFlags.Owners;

                                query.AddQuery(parentEntity.EntityGuid, parentEntity.Type, neededFlags);
                            }
                        }
                    }
                }

                if (query.QueryData.Count <= 0)
                    break;

                var queryResult = await Proxy.EntityManager.EntityQueryAsync(query).NoCapture();
                ct.ThrowIfCancellationRequested();
                parentsToFetch = queryResult.Results;
            }
            await TaskEx.SwitchToThread(Dispatcher);
        }

        #endregion Overrides
    }
}
