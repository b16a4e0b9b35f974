using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Events;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Threading.Tasks;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// The role manager's equivalent of <see cref="EntityBrowserPartitionMembersView"/>.
    /// </summary>
    public class EntityBrowserRoleView : EntityBrowserHierarchicalView
    {
        #region properties

        /// <summary>
        /// Created once in the constructor and handed out by ExpansionSite, so every refresh press
        /// shows the same control instance.
        /// </summary>
        private readonly EntityBrowserRefreshControl m_ctlExpansion;

        /// <summary>
        /// Gets the default types that need to be fetched to display
        /// the entire hierarchy (startup types).
        /// </summary>
        public override IEntityTypeCollectionData DefaultEntityTypes => s_rolesEntityTypes;

        /// <summary>
        /// Gets the view that needs to be displayed when the hierarchical view's
        /// refresh button is pressed.
        /// </summary>
        public override UserControl ExpansionSite => m_ctlExpansion;

        /// <summary>
        /// Gets the entity types that are excluded from the root of a role hierarchy.
        /// </summary>
        public static readonly IEntityTypeCollectionData ExcludedRootEntityTypes = new EntityTypeCollectionData
        {
            { EntityType.Device, new byte[0] },
            { EntityType.Partition, new byte[0] },
            { EntityType.SystemConfiguration, new byte[0] },
            { EntityType.Zone, new byte[0] }
        };

        /// <summary>
        /// Holds the entity types needed to display a role hierarchy.
        /// </summary>
        private static readonly IEntityTypeCollectionData s_rolesEntityTypes = new EntityTypeCollectionData
        {
            { EntityType.SystemConfiguration, new byte[0] },
            { EntityType.Role, new byte[0] }
        };

        /// <summary>
        /// Holds the entity types that could be children of a Archive/PTZController/AccessControlUnit/TransactionSource, relevant to displaying to a role hierarchy.
        /// </summary>
        private static readonly IEntityTypeCollectionData s_subRoleEntityTypes = new EntityTypeCollectionData
        {
            { EntityType.Camera, new byte[0] },
            { EntityType.ExtensionModuleUnit, new byte[0] },
            { EntityType.NVR, new byte[0] },
            { EntityType.ArchiverUnit, new byte[0] },
            { EntityType.PTZController, new byte[0] },
            { EntityType.AccessControlUnit, new byte[0] },
            { EntityType.Door, new byte[0] },
            { EntityType.IntrusionUnit, new byte[0] },
            { EntityType.Zone, new byte[0] }
        };

        /// <summary>
        /// Gets the role members specified.
        /// </summary>
        public List<Guid> SpecificRoles { get; private set; }

        /// <summary>
        /// False we do not support dragging and dropping role
        /// </summary>
        public override bool SupportsDragDrop => false;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Lantedor.Platform.Windows.Controls.EntityBrowserRoleView"/> class.
        /// </summary>
        public EntityBrowserRoleView()
        {
            m_ctlExpansion = new EntityBrowserRefreshControl();
            m_ctlExpansion.Initialize(this);
            SpecificRoles = new List<Guid>();
        }

        /// <summary>
        /// This method is called when entities are discovered from the proxy.
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override async Task OnProxyEntityAdded(EntityAddedEventArgs e)
        {
            // The base handler runs first so its own bookkeeping is done before roles are inserted
            // here; the true flag keeps the rest of the method on the captured context, which
            // InsertItems relies on.
            await base.OnProxyEntityAdded(e).ConfigureAwait(true);
            // With no items yet the tree has not been built, so new roles are left for the next
            // full build rather than inserted into an empty view.
            if (Proxy is not null && Items.Any())
            {
                List<KeyValuePair<Guid, Guid>> lstNewItems = new List<KeyValuePair<Guid, Guid>>();
                foreach (EventInsertData update in e.Updates)
                {
                    // An update can name an entity that the entity manager does not hold yet;
                    // those come back null and are skipped.
                    IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(update.EntityGuid);
                    if (entity is not null && entity.Type == EntityType.Role && CanInsertEntity(entity))
                    {
                        // Each new role is paired with the system configuration GUID as its
                        // parent, matching what GetParents returns for a role.
                        lstNewItems.Add(new KeyValuePair<Guid, Guid>(entity.EntityGuid, Guids.SystemConfiguration));
                    }
                }

                // If no update is a role that may be inserted, the prefetch and the insert are
                // skipped altogether.
                if (lstNewItems.Count > 0)
                {
                    //if we have any new roles prefetch their dependencies before reseting the view
                    await PrefetchEntitiesAsync(lstNewItems.Select(i => i.Key));
                    // Insertion comes after the prefetch so each new role is shown with its
                    // dependencies already loaded, not filled in node by node.
                    InsertItems(lstNewItems);
                }
            }
        }

        /// <summary>
        /// Gets called when the query for the current data
        /// has completed.
        /// </summary>
        /// <param name="lst">The items that were found by the query. This list contains all of the found items.</param>
        protected override void OnQueryCompleted(IList<Guid> lst)
        {
            // Clear items.
            ClearItems();

            // Insert the item.
            foreach (Guid entityGuid in lst)
            {
                // Query results are GUIDs; any the entity manager cannot resolve are dropped
                // without an error.
                IBOEntity item = Proxy.EntityManager.GetEntity<IBOEntity>(entityGuid);
                if (item is not null)
                {
                    BrowserItem browserItem = CreateBrowserItem(item);
                    if (browserItem is not null)
                    {
                        AddItem(browserItem);
                    }
                }
            }

            // Stop the refresh.
            StopRefresh();
        }

        /// <summary>
        /// Expand the entities asked for with the proper children types.
        /// </summary>
        /// <param name="entityTypes">The entity types in the browser</param>
        /// <returns>Expanded entity types</returns>
        public override IEntityTypeCollectionData ExpandEntityTypes(IEntityTypeCollectionData entityTypes)
        {
            // The caller's collection is copied, so adding the system configuration type never
            // changes the collection passed in.
            IEntityTypeCollectionData filterBySecurityRoleViewEntityTypeMap = new EntityTypeCollectionData(entityTypes);
            filterBySecurityRoleViewEntityTypeMap.AddRange(new EntityTypeCollectionData
            {
                { EntityType.SystemConfiguration, Array.Empty<byte>() }
            });
            return filterBySecurityRoleViewEntityTypeMap;
        }

        /// <summary>
        /// Creates the browser item.
        /// </summary>
        /// <param name="entity">The entity for which to create the item.</param>
        /// <returns>The browser item associated with the specified entity.</returns>
        public override BrowserItem CreateBrowserItem(IBOEntity entity)
        {
            // Roles get their own item type; every other entity type falls back to the base view's
            // item.
            if (entity.Type == EntityType.Role)
            {
                return new RoleViewBrowserItem(Workspace, Presenter, entity);
            }

            return base.CreateBrowserItem(entity);
        }

        /// <summary>
        /// Determines if the specified item can be selected.
        /// </summary>
        /// <param name="item">The item to verify.</param>
        /// <returns>True if the item can be selected, false otherwise</returns>
        public override bool IsSelectable(BrowserItem item)
        {
            // Role hierarchy types and the types a role can manage are always selectable; anything
            // else is decided by the base view.
            return s_subRoleEntityTypes.Contains(item.Type) || s_rolesEntityTypes.Contains(item.Type) || base.IsSelectable(item);
        }

        /// <summary>
        /// Create the root items.
        /// </summary>
        /// <returns>True if the root item was found, false otherwise.</returns>
        protected override List<BrowserItem> CreateRootItems()
        {
            List<BrowserItem> lstItems = new List<BrowserItem>();
            // Without a loaded system configuration the list is returned empty and the tree has no
            // root.
            IBOSystemConfiguration systemConfig = Proxy.EntityManager.SystemConfiguration;
            if (systemConfig != null)
            {
                lstItems.Add(new RoleViewSystemConfigBrowserItem(Workspace, Presenter, systemConfig));
            }
            return lstItems;
        }

        /// <summary>
        /// Gets the parents of an entity
        /// </summary>
        /// <param name="entity">Entity to get the parents of</param>
        protected override List<Guid> GetParents(IBOEntity entity)
        {
            // Roles always hang under the system configuration root; every other entity uses its
            // network parent, so each entity has exactly one parent here.
            return entity.Type switch
            {
                EntityType.Role => new List<Guid> { Guids.SystemConfiguration },
                _ => new List<Guid> { entity.NetworkParent }
            };
        }

        /// <summary>
        /// Adds prefetch queries related to this view to the provided query.
        /// </summary>
        protected override void PopulatePrefetchQuery(List<IBOEntity> entities, EntityGuidQuery query)
        {
            // Full properties are requested for every entity, on top of what the base view adds,
            // so nodes can be drawn without more round trips.
            base.PopulatePrefetchQuery(entities, query);
            foreach (IBOEntity entity in entities)
            {
                // Ask for all the properties plus the valid bit so we have all the data we need!
                query.AddQuery(entity.EntityGuid, entity.Type, ValidFlags.AllProperties);
            }
        }

        /// <summary>
        /// This method prefetches the dependencies for a certain entity type in advance
        /// so we can display the hierarchy all at once.
        /// </summary>
        /// <param name="entities">List of entities</param>
        /// <param name="ct">The cancellation token</param>
        protected override async Task PrefetchDependencies(List<IBOEntity> entities, CancellationToken ct)
        {
            // Each stage checks for cancellation before starting and after every awaited query, so
            // a cancelled prefetch stops between stages.
            ct.ThrowIfCancellationRequested();

            // We need to query for the video encoders for cameras.
            EntityGuidQuery query = new EntityGuidQuery();
            // Archiver units are refreshed for their properties; for cameras only base data of the
            // encoder device is requested, since its GUID is all that is known at this point.
            foreach (IBOEntity entity in entities)
            {
                if (entity.Type == EntityType.ArchiverUnit)
                {
                    query.AddQuery(entity.EntityGuid, EntityType.ArchiverUnit, ValidFlags.Properties);
                }
                else if (entity is IBOCamera camera)
                {
                    query.AddQuery(camera.VideoEncoderDevice, EntityType.None, ValidFlags.Base);
                }
            }

            // An empty query is never sent, so a list with no cameras or archivers costs no round
            // trip.
            if (query.QueryData.Count > 0)
            {
                // Wait until the query has finished.
                await Proxy.EntityManager.EntityQueryAsync(query).NoCapture();
                ct.ThrowIfCancellationRequested();
            }

            // Get the video encoder.
            query = new EntityGuidQuery();
            // This stage depends on the first one: the encoder can only be looked up after its
            // base data has arrived, and encoders still missing are skipped.
            foreach (IBOEntity entity in entities)
            {
                if (entity is IBOCamera camera)
                {
                    IBODevice videoEncoder = Proxy.EntityManager.GetEntity<IBODevice>(camera.VideoEncoderDevice);
                    if (videoEncoder is not null)
                    {
                        query.AddQuery(((IBOEntity)videoEncoder).EntityGuid, EntityType.Device, ValidFlags.Name);
                    }
                }
                else if (entity is IBOVideoUnit videoServer)
                {
                    foreach (var serverCardGuid in videoServer.Devices)
                    {
                        query.AddQuery(serverCardGuid, EntityType.Device, ValidFlags.Name);
                    }
                }
            }

            if (query.QueryData.Count > 0)
            {
                // Wait until the query has finished.
                await Proxy.EntityManager.EntityQueryAsync(query).NoCapture();
                ct.ThrowIfCancellationRequested();
            }

            // Query the parents.
            query = new EntityGuidQuery();
            // Devices, partitions and roles are skipped; their parents are not fetched here.
            foreach (IBOEntity entity in entities)
            {
                switch (entity.Type)
                {
                    case EntityType.Device:
                        break;
                    case EntityType.Partition:
                        break;
                    case EntityType.Role:
                        break;
                    default:
                        // Units load their network children, while other entities load their
                        // network parent with the fields a node needs to display it.
                        if (entity is IBOUnit)
                        {
                            foreach (var child in entity.NetworkChildren)
                            {
                                query.AddQuery(child, EntityType.None, ValidFlags.Base);
                            }
                        }
                        else
                        {
                            query.AddQuery(entity.NetworkParent, EntityType.None, ValidFlags.Name | ValidFlags.Icon | ValidFlags.IP | ValidFlags.Extension);
                        }
                        break;
                }
            }
            if (query.QueryData.Count > 0)
            {
                // Wait until the query has finished.
                await Proxy.EntityManager.EntityQueryAsync(query).NoCapture();
                ct.ThrowIfCancellationRequested();
            }

            // The query awaits do not capture the context, so the method switches back to the
            // dispatcher thread before returning to code that touches the tree.
            await TaskEx.SwitchToThread(Dispatcher);
        }
        /// <summary>
        /// Updates the specified item.
        /// </summary>
        /// <param name="entity">The entity used to determine the item to update.</param>
        /// <param name="update">Information about the updated entity.</param>
        protected override bool UpdateItem(IBOEntity entity, EntityBrowserProvider.EntityUpdateInfo update)
        {
            bool iNeedAnUpdate = base.UpdateItem(entity, update);

            // Only a property update can change what an expanded node shows, so all other updates
            // stop at the base result.
            if (update.ValidFlags.HasFlag(ValidFlags.Properties))
            {
                // If no browser item shows this entity, there is nothing more to refresh.
                if (!TryGetValue(entity.EntityGuid, out var lstItems))
                {
                    return iNeedAnUpdate;
                }

                // The list is copied because completing an expand or updating a parent can change
                // the item map while it is being walked.
                lstItems = new List<BrowserItem>(lstItems);
                foreach (var item in lstItems)
                {
                    if (item.IsExpanded)
                    {
                        // If the items stayed expanded, we need to complete the expand since there might be 
                        // previously hidden items to display. 
                        if (!IsFiltered || EntityBrowserPresenter.IsUnderSearchResult(item))
                            item.BeginCompleteExpand();
                    }
                    else
                    {
                        // The browser item isn't expanded, therefore only displayed as an expandable node in the View.
                        // If the item's content had a Property update, we need to update it.
                        item.Parent?.Update();
                    }
                }
            }
            return iNeedAnUpdate;
        }
    }
}
