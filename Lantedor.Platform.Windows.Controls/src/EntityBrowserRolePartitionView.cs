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
using Lantedor.Threading.Tasks;


namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// The role manager's equivalent of <see cref="EntityBrowserPartitionMembersView"/>.
    /// </summary>
    public class EntityBrowserRolePartitionView : EntityBrowserPartitionMembersView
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
        public override IEntityTypeCollectionData DefaultEntityTypes => new EntityTypeCollectionData
        {
            { EntityType.SystemConfiguration, new byte[0] },
            { EntityType.Partition, new byte[0] },
            { EntityType.Role, new byte[0] }
        };

        /// <summary>
        /// Gets the view that needs to be displayed when the hierarchical view's
        /// refresh button is pressed.
        /// </summary>
        public override UserControl ExpansionSite => m_ctlExpansion;

        /// <summary>
        /// Gets the role members specified.
        /// </summary>
        public List<Guid> SpecificRoles { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance
        /// can only expand on <see cref="EntityType.Partition"/>.
        /// </summary>
        /// <value>
        /// <see langword="true"/> If this instance can expand only on partition, otherwise, <see langword="false"/>.
        /// </value>
        protected override bool CanExpandOnlyPartitions => false;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Lantedor.Platform.Windows.Controls.EntityBrowserRolePartitionView"/> class.
        /// </summary>
        public EntityBrowserRolePartitionView()
        {
            // Unlike the role view, DefaultEntityTypes here builds a new collection on every read,
            // so callers never share an instance.
            m_ctlExpansion = new EntityBrowserRefreshControl();
            m_ctlExpansion.Initialize(this);
            SpecificRoles = new List<Guid>();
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

        #region methods

        /// <summary>
        /// Creates the browser item.
        /// </summary>
        /// <param name="entity">The entity for which to create the item.</param>
        /// <returns>The browser item associated with the specified entity.</returns>
        public override BrowserItem CreateBrowserItem(IBOEntity entity)
        {
            // Partitions and roles get role-view items; all other types fall back to the partition
            // members view.
            if (entity.Type == EntityType.Partition)
            {
                return new RoleViewPartitionBrowserItem(Workspace, Presenter, entity);
            }

            if (entity.Type == EntityType.Role)
            {
                return new RoleViewBrowserItem(Workspace, Presenter, entity);
            }

            return base.CreateBrowserItem(entity);
        }

        /// <summary>
        /// Create the root items.
        /// </summary>
        /// <returns>True if the root item was found, false otherwise.</returns>
        protected override List<BrowserItem> CreateRootItems()
        {
            List<BrowserItem> lstItems = new List<BrowserItem>();

            // The system configuration root is added first, so it always comes before the system
            // partition.
            IBOSystemConfiguration systemConfig = Proxy.EntityManager.SystemConfiguration;
            if (systemConfig != null)
            {
                lstItems.Add(new RoleViewSystemConfigPartitionBrowserItem(Workspace, Presenter, systemConfig));
            }


            // The system partition is added only when ShowSystemPartition is set and the entity is
            // loaded; otherwise it is left out without an error.
            if (ShowSystemPartition)
            {
                IBOPartition systemPartitionInfo = Proxy.EntityManager.GetEntity<IBOPartition>(Guids.SystemPartition);
                if (systemPartitionInfo is not null)
                {
                    lstItems.Add(new RoleViewPartitionBrowserItem(Workspace, Presenter, systemPartitionInfo));
                }
            }
            return lstItems;
        }

        /// <summary>
        /// Gets the children of an entity
        /// </summary>
        /// <param name="entity">Entity to get the children of</param>
        protected override List<Guid> GetChildren(IBOEntity entity)
        {
            // A role's children are its network children rather than partition members, which is
            // what puts managed entities under their role.
            if (entity.Type == EntityType.Role)
            {
                return entity.NetworkChildren;
            }
            return base.GetChildren(entity);
        }

        /// <summary>
        /// Gets the parents of an entity
        /// </summary>
        /// <param name="entity">Entity to get the parents of</param>
        protected override List<Guid> GetParents(IBOEntity entity)
        {
            switch (entity.Type)
            {
                case EntityType.Device:
                    {
                        // A device with an interface module is placed under that module only; with
                        // an empty module GUID it falls through to the general rule below.
                        if (entity is IBODevice device && device.InterfaceModule != Guid.Empty)
                        {
                            return new List<Guid> { device.InterfaceModule };
                        }
                        break;
                    }
                case EntityType.Partition:
                case EntityType.Role:
                    // Partitions and roles keep the parent rules of the partition members view.
                    return base.GetParents(entity);
            }

            // First, add the network parent to the list of parent to test.
            List<Guid> lstPartitionParentGuids = new List<Guid> { entity.NetworkParent };

            // Second, take all of the partitions that the current entity is belonging to
            // and add it to the list only because it was a partition for the other
            // parent that was added.
            List<Guid> lstParentCheck = new List<Guid>(entity.Partitions);
            // A partition that the network parent also belongs to is dropped, so the entity
            // appears under its parent inside that partition and not again at the partition level.
            // For example, with partitions {A, B} and a parent in {A}, the parents come out as
            // [parent, B].
            foreach (Guid guidParent in lstPartitionParentGuids)
            {
                // If the parent is in the list, it needs to be removed since it is added from the other list.
                IBOEntity parent = Proxy.EntityManager.GetEntity<IBOEntity>(guidParent, EntityType.None, ValidFlags.Partitions);
                if (parent is not null)
                {
                    foreach (Guid guidPartition in parent.Partitions)
                    {
                        // If a partition is a parent, we need to remove it from the list.
                        if (lstParentCheck.Contains(guidPartition))
                        {
                            lstParentCheck.Remove(guidPartition);
                        }
                    }
                }
            }

            // Adds the parent that haven't been filtered by the next
            lstPartitionParentGuids.AddRange(lstParentCheck);
            return lstPartitionParentGuids;
        }

        /// <summary>
        /// Adds prefetch queries related to this view to the provided query.
        /// </summary>
        protected override void PopulatePrefetchQuery(List<IBOEntity> entities, EntityGuidQuery query)
        {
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
        /// <param name="entities">List of entities.</param>
        /// <param name="ct">The cancellation token.</param>
        protected override async Task PrefetchDependencies(List<IBOEntity> entities, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            // We need to query for the video encoders for cameras.
            EntityGuidQuery query = new EntityGuidQuery();
            // For these types only the name is requested; the user may lack rights to the entity
            // itself while other items still refer to it.
            foreach (IBOEntity entity in entities)
            {
                // The user should have privileges to see the non-sensitive Properties of all types, with the exception of the special type limitation, in which case they don't see the entity,
                // but there may still be some items "pointing" to them
                if (entity.Type == EntityType.Camera || entity.Type == EntityType.Zone || entity.Type == EntityType.Area || entity.Type == EntityType.Device)
                {
                    query.AddQuery(entity.EntityGuid, entity.Type, ValidFlags.Name);
                }
                else if (entity is IBOUnit unit)
                {
                    // Units always get their properties; extension module units also get their
                    // extra property version and access control units their physical configuration
                    // version.
                    var validFlags = ValidFlags.Properties;
                    if (entity.Type == EntityType.ExtensionModuleUnit)
                    {
                        validFlags |= ValidFlags.ExtraPropertyVersion;
                    }
                    else if (entity.Type == EntityType.AccessControlUnit)
                    {
                        validFlags |= ValidFlags.PhysicalConfigurationVersion;
                    }
                    query.AddQuery(entity.EntityGuid, entity.Type, validFlags);
                }
            }

            // An empty query is never sent, and cancellation is checked after each awaited stage.
            if (query.QueryData.Count > 0)
            {
                // Wait until the query has finished.
                await Proxy.EntityManager.EntityQueryAsync(query).NoCapture();
                ct.ThrowIfCancellationRequested();
            }

            // Get the video encoder.
            query = new EntityGuidQuery();
            // The casts depend on the type value: a Camera entity is assumed to be an IBOCamera
            // and an ArchiverUnit an IBOVideoUnit, otherwise the cast throws.
            foreach (IBOEntity entity in entities)
            {
                if (entity.Type == EntityType.Camera)
                {
                    IBOCamera camera = (IBOCamera)entity;
                    query.AddQuery(camera.VideoEncoderDevice, EntityType.None, ValidFlags.Base);
                }
                else if (entity.Type == EntityType.ArchiverUnit)
                {
                    IBOVideoUnit archiverUnit = (IBOVideoUnit)entity;

                    foreach (Guid serverCardGuid in archiverUnit.Devices)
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

            // Get the video encoder's name.
            query = new EntityGuidQuery();
            // This stage depends on the previous one: an encoder can only be named once its base
            // data has arrived, and encoders still missing are skipped.
            foreach (IBOEntity entity in entities)
            {
                if (entity.Type == EntityType.Camera)
                {
                    IBODevice videoEncoder = Proxy.EntityManager.GetEntity<IBODevice>(((IBOCamera)entity).VideoEncoderDevice);
                    if (videoEncoder is not null)
                    {
                        query.AddQuery(((IBOEntity)videoEncoder).EntityGuid, EntityType.Device, ValidFlags.Name);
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
                        // Units load their network children. Other entities load their network
                        // parent together with its partitions, which GetParents reads to decide
                        // which partitions to drop.
                        if (entity is IBOUnit)
                        {
                            foreach (var child in entity.NetworkChildren)
                            {
                                query.AddQuery(child, EntityType.None, ValidFlags.Base);
                            }
                        }
                        else
                        {
                            query.AddQuery(entity.NetworkParent, EntityType.None, ValidFlags.Name | ValidFlags.Icon | ValidFlags.Partitions | ValidFlags.IP | ValidFlags.Extension);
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
            // dispatcher thread before returning.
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

            // Unlike the role view, only property updates on roles go past the base result here;
            // other types rely on the base view alone.
            if (entity is not null && entity.Type == EntityType.Role && update.ValidFlags.HasFlag(ValidFlags.Properties))
            {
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
        #endregion methods
    }
}
