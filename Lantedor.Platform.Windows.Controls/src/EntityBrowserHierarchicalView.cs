using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Configuration.ApplicationSettings;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Platform.BusinessObjects;
using Lantedor.Platform.Windows.Data;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Threading.Tasks;
using Lantedor.Platform.Common.Core;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Queries;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Base class for entity browsers whose items are categorized in a hierarchical fashion
    /// </summary>
    public abstract class EntityBrowserHierarchicalView : EntityBrowserProvider
    {
        #region Fields
        private int m_refreshingCount;
        protected readonly Dictionary<Guid, IList<BrowserItem>> m_dicItems = new Dictionary<Guid, IList<BrowserItem>>();
        protected readonly ObservableCollection<BrowserItem> m_items = new ObservableCollection<BrowserItem>();
        private static readonly object m_object = new object();
        private int m_queryId = -1, m_logicalIdQueryId = -1;
        private static readonly int DefaultMaxRootsToExpand = 5;
        //Only in tests this can fail after it's assigned because at this point the ApplicationSettings for mobile apps are not assigned yet, therefore 
        //this should only be assigned at the beginning to not affect UI behavior in any case
        static EntityBrowserHierarchicalView()
        {
            // Falls back to the default of 5 when the current configuration is not a UI
            // configuration.
            var appSettings = ApplicationConfigurationBase.GetCurrentConfiguration() as UiApplicationConfigurationBase;
            if (appSettings != null)
                DefaultMaxRootsToExpand = appSettings.Presentation.MaxRootsToExpand;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// <see cref="EntityBrowserHierarchicalView" />
        /// </summary>
        public EntityBrowserHierarchicalView()
        {
            m_view = CollectionViewSource.GetDefaultView(m_items) as ListCollectionView;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Entity types that are <b> MANDATORY </b> to initialize this browser
        /// </summary>
        public override IEntityTypeCollectionData DefaultEntityTypes => new EntityTypeCollectionData();

        /// <summary>
        /// Gets whether this provider supports excluded entities
        /// </summary>
        public override bool IsExcludedCheckedItemsSupported => true;

        /// <summary>
        /// Gets whether this provider is organized hierarchicaly
        /// </summary>
        public override bool IsHierarchical => true;

        /// <summary>
        /// Gets all items in this provider. They can be nested.
        /// </summary>
        public override IEnumerable<BrowserItem> Items => m_items;

        public int MaximumResults => 100;

        /// <summary>
        /// Determines if drag and drop is supported in this provider
        /// </summary>
        public override bool SupportsDragDrop => true;

        /// <summary>
        /// Gets all items corresponding to the specified id.
        /// </summary>
        public override IList<BrowserItem> this[Guid id] => m_dicItems[id];

        /// <summary>
        /// Gets a view of the currently loaded items.
        /// </summary>
        public override ICollectionView View => m_view;
        #endregion
        #region Protected Properties

        /// <summary>
        /// Gets the roots of this view
        /// </summary>
        protected internal List<BrowserItem> Roots { get; set; }

        /// <summary>
        /// Gets or sets the number of roots up to which items will be automatically expanded on init
        /// </summary>
        public int MaxRootsToExpand { get; set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Disposes this instance
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The proxy subscription made in Initialize is released here, so a disposed browser no
            // longer receives query completions.
            UnsubscribeProxy();
        }

        /// <summary>
        /// Occurs after an asynchronous query's performed
        /// </summary>
        protected virtual void OnQueryCompleted(IList<Guid> lst)
        {
            ClearItems();

            foreach (var entityGuid in lst)
            {
                var ent = Proxy.EntityManager.GetEntity<IBOEntity>(entityGuid);
                if (ent == null)
                    continue;
                var item = CreateBrowserItem(ent);
                if (item == null)
                    continue;
                AddItem(item);
            }

            StopRefresh();
        }

        /// <summary>
        /// Occurs when the proxy has completed an Entity query
        /// </summary>
        private void OnProxyEntityQueryCompleted(object sender, EntityQueryCompletedEventArgs e)
        {
            // Completions from other consumers of the shared entity manager, and from queries
            // dropped by Cancel (ids reset to -1), are ignored here.
            if (Interlocked.CompareExchange(ref m_queryId, -1, e.UniqueId) != e.UniqueId
                && Interlocked.CompareExchange(ref m_logicalIdQueryId, -1, e.UniqueId) != e.UniqueId)
                return;

            // The proxy event can arrive off the UI thread, so the insert is moved onto the
            // dispatcher before it touches bound collections.
            Dispatcher.BeginInvoke(new Action(() => { InsertEntities(e.Result).FireAndForget(); }));
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Adds the specified item to the view
        /// </summary>
        public override void AddItem(BrowserItem item)
        {
            

            // Excluded entities, types the feature manager does not allow, and devices whose unit
            // type is unavailable are never added.
            if (ExcludedEntities != null && ExcludedEntities.Contains(item.Guid))
                return;

            if (!CanAddItem(item))
                return;

            var entityType = item.Entity.Type;

            if (!FeatureAvailabilityManager.Instance.IsAvailable(entityType))
                return; // Feature not supported in this particular system

            if (entityType == EntityType.Device)
            {
                var deviceType = (DeviceType)item.Entity.SubType;

                // Device type always maps to a unit type, so we use it to check if the device is supported
                if (!FeatureAvailabilityManager.Instance.IsAvailable(deviceType.GetParentUnitType()))
                    return; // Device type not supported in this particular system
            }

            // One entity can appear under several parents, so the map holds a list of items for
            // each Guid.
            if (!m_dicItems.TryGetValue(item.Guid, out IList<BrowserItem> items))
            {
                items = new List<BrowserItem>();
                m_dicItems.Add(item.Guid, items);
            }
            items.Add(item);
            m_items.Add(item);
            OnItemsAdded(new List<BrowserItem>() { item });
        }

        /// <summary>
        /// Ensures visibility of specified item by navigating through its parents
        /// </summary>
        public override async Task<int> EnsureVisibleAsync(Guid id, Guid specificPartition, CancellationToken ct = default(CancellationToken))
        {
            ct.ThrowIfCancellationRequested();

            List<BrowserItem> items = null;
            int index = -1;

            // A missing Presenter counts as filtered, so nothing is inserted or expanded and -1 is
            // returned.
            if (!(Presenter?.IsFiltered ?? true))
            {
                InsertEntityHierarchy(id);

                if (TryGetValue(id, out IList<BrowserItem> foundItems))
                {
                    items = new List<BrowserItem>(foundItems);
                    // A specific partition narrows the items only when at least one item matches
                    // it; otherwise every copy of the entity is expanded.
                    if (specificPartition != Guid.Empty && items.Any(item => item.SpecificPartition == specificPartition))
                        items = items.Where(item => item.SpecificPartition == specificPartition).ToList();

                    foreach (var item in items)
                    {
                        if (item != null)
                        {
                            // In case of states, do not include host as parent otherwise only host gets expanded
                            var parent = item.Parent;
                            var originalGuid = item.Guid;
                            while (parent != null)
                            {
                                // Each ancestor is fully expanded, with the child it must show
                                // passed in, walking upward from the item to the root.
                                await parent.CompleteExpandAsync(new List<Guid>() { originalGuid }, ct);
                                ct.ThrowIfCancellationRequested();
                                originalGuid = parent.Guid;
                                parent = parent.Parent;
                            }
                        }
                    }
                }
            }

            if (items?.Count > 0)
            {
                // The index comes from the filtered view, not from m_items, so an item that exists
                // but is filtered out gives -1.
                index = m_view.IndexOf(items[0]);
            }

            return index;
        }

        /// <summary>
        /// Cancels any active operation
        /// </summary>
        public override void Cancel()
        {
            if (Interlocked.Exchange(ref m_queryId, -1) != -1)
                StopRefresh();
            if (Interlocked.Exchange(ref m_logicalIdQueryId, -1) != -1)
                StopRefresh();
        }

        /// <summary>
        /// Checks all items
        /// </summary>
        public override void CheckAll()
        {
            if (Roots != null)
            {
                foreach (var item in Roots)
                {
                    item.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Clears all items in the browser
        /// </summary>
        public override void ClearItems()
        {
            // Items are disposed before the collections are cleared, so no live item is left
            // without being disposed.
            foreach (var item in m_items)
                item.Dispose();
            m_dicItems.Clear();
            m_items.Clear();
        }

        /// <summary>
        /// Determines whether this map of items contains the specified entity
        /// </summary>
        public override bool Contains(Guid id)
        {
            return m_dicItems.ContainsKey(id);
        }

        /// <summary>
        /// Augments the specified collection of <see cref="EntityType"/> with any additional
        /// types that must be included automatically.
        /// </summary>
        public override IEntityTypeCollectionData ExpandEntityTypes(IEntityTypeCollectionData entityTypes)
        {
            var result = new EntityTypeCollectionData(entityTypes);

            if (result.Contains(EntityType.Camera))
            {
                result.AddRange(EntityBrowser.SupportCamerasEntityTypes);
            }

            // When every access point subtype is requested, the set is narrowed to the single
            // subtype 8.
            if (result.ContainsAll(EntityType.AccessPoint))
            {
                result.Remove(EntityType.AccessPoint);
                result.Add(EntityType.AccessPoint, new byte[] { 8 });
            }

            // Parent custom entity types are added unless all custom entities are already included
            // with no specific custom types.
            if (!result.Contains(EntityType.CustomEntity) || result.CustomTypes.Count > 0)
            {
                var list = EntityHelper.GetParentCustomEntityTypes(Workspace, result, true);

                if (list.Count > 0)
                    result.Add(EntityType.CustomEntity, list);
            }

            return result;
        }

        /// <summary>
        /// Gets a list of the subsystems currently checked in the browser
        /// </summary>
        public List<Guid> GetCheckedSubSystems()
        {
            var list = new List<Guid>();
            if (Roots != null)
            {
                foreach (var root in Roots)
                {
                    foreach (var child in root.Children)
                    {
                        if (child.IsChecked || child.IsPartialChecked)
                        {
                            if (child.Entity is IBOArea federatedArea && federatedArea.IsFederatedDirectory)
                            {
                                list.Add(federatedArea.EntityGuid);
                            }
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Initializes this provider using a workspace and entity type to display
        /// </summary>
        public override void Initialize(IWorkspace workspace, EntityBrowserPresenter presenter)
        {
            base.Initialize(workspace, presenter);
            // The filter is set before subscribing, so query results arriving later are already
            // filtered by the presenter.
            m_view.Filter = new Predicate<object>(presenter.FilterEntity);
            SubscribeProxy();
        }

        #endregion

        #region Execution

        /// <summary>
        /// Searches the specified entity type for the specified text (async)
        /// </summary>
        public override async Task RefreshAsync(EntityBrowserFilter filter, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            var expandRoots = false;
            IsFiltered = filter != null && filter.IsValid;
            // Clear current items
            ClearItems();
            if (IsFiltered)
            {
                UpdateShowLogicalId();
                QueryUsingFilter(filter);
            }
            else
            {
                StartRefresh();
                try
                {
                    Roots = CreateRootItems();
                    if (Roots != null)
                    {
                        // A MaxRootsToExpand of zero means unset and falls back to the value read
                        // from configuration in the static constructor, which defaults to 5.
                        var maxRootsToExpand = MaxRootsToExpand != 0 ? MaxRootsToExpand : DefaultMaxRootsToExpand;
                        // if we have more root then a threshold, no point in auto-expanding the roots.
                        expandRoots = Roots.Count <= maxRootsToExpand;
                        int expandedCount = 0, expandingCount = 0;
                        foreach (var item in Roots)
                        {
                            var root = item;
                            root.IsVirtual = true;
                            AddItem(root);
                            if (expandRoots)
                            {
                                expandingCount++;
                                await root.ExpandAsync(ct);
                                ct.ThrowIfCancellationRequested();
                                // Only the last expanded root calls StopRefresh against the
                                // single StartRefresh above.
                                if (++expandedCount == Roots.Count)
                                {
                                    // This snippet is here for the empty browser to send the event AlwaysVisibleItemsReady.
                                    StopRefresh();
                                }
                            }
                        }
                    }

                    // If no root was auto-expanded, the single StartRefresh is balanced here
                    // instead.
                    if (!expandRoots || Roots.Count == 0)
                    {
                        // This snippet is here for the empty browser to send the event AlwaysVisibleItemsReady.
                        StopRefresh();
                    }
                }
                catch (OperationCanceledException)
                {
                    // The refresh count is balanced before rethrowing, so a cancelled refresh does
                    // not leave the view stuck in the refreshing state.
                    StopRefresh();
                    throw;
                }
            }
        }


        /// <summary>
        /// Refreshes the view and items
        /// </summary>
        public override void RefreshView()
        {
            m_view.Refresh();

			// Copied before updating, because Update can change the view's contents while it is
			// being enumerated.
			var items = new List<BrowserItem>(m_view.Cast<BrowserItem>());

			foreach (var item in items)
            {
                item.Update();
            }
        }

        /// <summary>
        /// Removes the specified item from the view
        /// </summary>
        public override void RemoveItem(BrowserItem item)
        {
            if (m_dicItems.TryGetValue(item.Guid, out IList<BrowserItem> items))
            {
                items.Remove(item);
                // The map entry is dropped once its last item is removed, which keeps Contains and
                // this[] consistent.
                if (items.Count == 0)
                    m_dicItems.Remove(item.Guid);
            }
            m_items.Remove(item);
        }

        /// <summary>
        /// Sets the set of checked items
        /// </summary>
        /// <param name="checkedItems">Items to check</param>
        /// <param name="uncheckedItems">Items to uncheck</param>
        /// <param name="ct">Cancellation token</param>
        /// <returns>True if set successfully</returns>
        public override async Task<bool> SetCheckedItemsAsync(IEnumerable<Guid> checkedItems, IEnumerable<Guid> uncheckedItems, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            var items = new List<Guid>();
            if (checkedItems != null)
            {
                items.AddRange(checkedItems);
            }

            if (uncheckedItems != null)
            {
                items.AddRange(uncheckedItems);
            }

            // Checked and unchecked ids are merged and deduplicated, so each hierarchy is inserted
            // and expanded only once.
            var qualified = new HashSet<Guid>(items);

            if (!IsFiltered)
            {
                foreach (var id in qualified)
                {
                    InsertEntityHierarchy(id);
                    await ExpandEntityHierarchy(id, ct);
                    ct.ThrowIfCancellationRequested();
                }
            }
            return true;
        }
        public override bool TryGetValue(System.Guid id,  out System.Collections.Generic.IList<BrowserItem> items)
        {
            var ret = false;

            ret |= m_dicItems.TryGetValue(id, out items);

            // Some Custom-Entity are linked to Root-Partition instead of System-Configuration in the System area
            if (items == null && id == Guids.SystemConfiguration)
                ret |= m_dicItems.TryGetValue(Guids.RootPartition, out items);

            return ret;
        }

        /// <summary>
        /// Clears the check marks on all items
        /// </summary>
        public override void UncheckAll()
        {
            if (Roots != null)
            {
                foreach (var item in Roots)
                {
                    item.IsChecked = false;
                }
            }
        }
        #endregion

        #region Query Methods

        /// <summary>
        /// Creates a new query object and fills it with relevant query information for current provider only.
        /// </summary>
        protected virtual EntityPageQuery CreatePageQuery()
        {
            return new EntityPageQuery();
        }

        /// <summary>
        /// Creates the root items (if necessary)
        /// </summary>
        protected virtual List<BrowserItem> CreateRootItems()
        {
            return null;
        }

        /// <summary>
        /// Executes the specified query
        /// </summary>
        protected virtual void ExecuteQuery(EntityPageQuery query)
        {
            var previousId = Interlocked.Exchange(ref m_queryId, Proxy.EntityManager.BeginEntityQuery(query));
            StartRefresh();
            if (previousId != -1)
                StopRefresh();
        }

        /// <summary>
        /// Executes the specified query searching for logical id
        /// </summary>
        protected virtual void ExecuteLogicalIdQuery(EntityPageQuery query)
        {
            var previousId = Interlocked.Exchange(ref m_logicalIdQueryId, Proxy.EntityManager.BeginEntityQuery(query));
            StartRefresh();
            if (previousId != -1)
                StopRefresh();
        }

        /// <summary>
        /// Gets the children entities of the specified entity
        /// </summary>
        protected virtual List<Guid> GetChildren(IBOEntity entity)
        {
            if (Define.GlobalTypes.HierarchichalEntityTypes.Contains(entity.Type))
            {
                // Hierarchical types report their children from HierarchicalChildren; all other
                // types use Children.
                return new List<Guid>(entity.HierarchicalChildren);
            }

            return entity.Children;
        }

        /// <summary>
        /// Gets the parents entities of the specified entity
        /// </summary>
        protected virtual List<Guid> GetParents(IBOEntity entity)
        {
            return new List<Guid>(entity.HierarchicalParents);
        }

        /// <summary>
        /// Gets the root item corresponding to the specified entity guid
        /// </summary>
        protected virtual BrowserItem GetRootItem(Guid entityGuid)
        {
            // Parent doesn't exist in this recurrence
            // Then we create it.
            var guids = CreateRootItems();
            if (guids != null)
            {
                foreach (var guid in guids)
                {
                    // SystemConfiguration resolves to the RootPartition root, matching the
                    // fallback in TryGetValue.
                    if (guid.Guid == entityGuid || (entityGuid == Guids.SystemConfiguration && guid.Guid == Guids.RootPartition))
                    {
                        return guid;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Inserts the specified entity into the hierarchy.
        /// </summary>
        /// <param name="guid">The guid of the entity for which to add the hierarchy</param>
        protected virtual void InsertEntityHierarchy(Guid guid)
        {
            // The stack keep track of everything actualy inserted
            var entitiesInserted = new Stack<BrowserItem>();
            var newItems = InsertEntityHierarchyInternal(guid, entitiesInserted);

            // Pops in reverse push order, so children pushed after their parents during the
            // recursive insert are looked at first; a parent left empty once its children go can
            // then be removed in turn.
            while (entitiesInserted.Count > 0)
            {
                var curItem = entitiesInserted.Pop();
                // Never delete the original node
                // Only delete when we have no children under this node.
                if (curItem.Guid != guid && curItem.Children.Count == 0)
                {
                    // Try to remove only if not under a search, in other case the data is relevant.
                    if (!IsFiltered || !EntityBrowserPresenter.IsUnderSearchResult(curItem))
                    {
                        // Update the hierarchy by deleting the actual entity item
                        curItem.Parent?.RemoveChild(curItem);

                        // Update the map
                        RemoveItem(curItem);
                    }
                }
            }
        }

        private List<BrowserItem> InsertEntityHierarchyInternal(Guid guid, Stack<BrowserItem> insertedEntities)
        {
            var entity = Proxy.EntityManager.GetEntity<IBOEntity>(guid);
            if (entity != null && CanInsertEntity(entity))
            {
                // Get all the parents
                var parents = GetParents(entity);
                if (parents == null)
                    parents = new List<Guid>();

                // Assume that every guid except the default Guid is fine.
                // For loggical one id [00,00,00...,00] this is FALSE.
                // In this case it's not possible so search for the SystemConfig.
                if (parents.Count == 0 && !Guids.IsDefaultSystemGuid(guid))
                {
                    parents.Add(Guids.SystemConfiguration);
                }

                // Check for any parents
                // Assume it's Entities Hierarchical.
                // Previously, this was calling GetHierarchicalParents and this was the protection to
                // Avoid a recurrence
                var hierarchicalParentIndex = parents.IndexOf(guid);
                if (hierarchicalParentIndex != -1) // In the hierarchical part of the list parent guid is the original one. Stop
                    return null;

                var parentItems = new List<BrowserItem>();

                // Only if I have any parent I need to run this.
                if (parents.Count > 0)
                {
                    foreach (var p in parents)
                    {
                        var parentGuid = p;
                        var parentEntity = Proxy.EntityManager.GetEntity<IBOEntity>(parentGuid);
                        if (parentEntity == null)
                            continue;
                        // Areas are skipped when they are not displayed
                        if (parentEntity.Type == EntityType.Area && !EntityTypes.Contains(EntityType.Area))
                        {
                            continue;
                        }

                        // check for access points and replace with their parent group guid
                        if (parentEntity.Type == EntityType.AccessPoint)
                        {
                            // An access point is not shown as a parent in its own right; the walk
                            // goes on from the group returned by GetParentAPG instead.
                            if (parentEntity is IBOAccessPoint readerHostEntity)
                            {
                                parentGuid = readerHostEntity.GetParentAPG();
                            }
                        }

                        var parentBrowserItems = InsertEntityHierarchyInternal(parentGuid, insertedEntities);
                        if (parentBrowserItems != null)
                            parentItems.AddRange(parentBrowserItems);
                    }
                }

                // I dont have any parent, I should be in the root.
                if (parentItems.Count == 0)
                {
                    BrowserItem root = null;

                    if (TryGetValue(entity.EntityGuid, out IList<BrowserItem> items))
                    {
                        foreach (var item in items)
                        {
                            if (item.Parent == null)
                            {
                                root = item;
                            }
                        }
                    }

                    if (root == null)
                        root = GetRootItem(entity.EntityGuid);

                    if (root == null)
                        return null;

                    if (Roots == null)
                        Roots = new List<BrowserItem>();

                    var alreadyExist = false;
                    // Roots are matched on both Guid and Type, so the same root is not added to
                    // Roots or the item map twice.
                    foreach (var roots in Roots)
                    {
                        if (roots.Guid == root.Guid && roots.Type == root.Type)
                        {
                            alreadyExist = true;
                        }
                    }

                    if (!alreadyExist)
                    {
                        Roots.Add(root);
                        AddItem(root);
                    }

                    return new List<BrowserItem>() { root };
                }
                // I do have parents, so for each parents, I should create a BrowserItem corresponding to the current entity.
                // This make sense because this entity could
                // have been under another structure earlier

                var browserItems = new List<BrowserItem>();
                foreach (var parent in parentItems)
                {
                    // When list is partitionned and item is not expanded at all, we don't have the IsExpanded flag
                    // We need to know if the item can be added explictly
                    if (parent.SpecificPartition != Guid.Empty && !parent.IsPartition && !entity.Partitions.Contains(parent.SpecificPartition))
                    {
                        // Remove the DummyBrowserItem so that IsExpanded flag won't be there when we need it.
                        parent.RemoveChild(BrowserItem.Empty);
                        continue;
                    }

                    // loop current childs for existing item,
                    var exists = false;
                    // The entity can already sit under this parent from an earlier expand. It is
                    // reused and pushed on the stack as well, so it is pruned the same way as a
                    // new item.
                    foreach (var child in parent.Children)
                    {
                        if (child.Entity?.EntityGuid == entity.EntityGuid)
                        {
                            exists = true;
                            parent.IsVirtual = false;
                            parent.BeginExpand();

                            browserItems.Add(child);
                            insertedEntities.Push(child);
                        }
                    }

                    // If doesn't exists
                    if (!exists)
                    {
                        var child = CreateBrowserItem(entity);
                        parent.RemoveChild(BrowserItem.Empty);
                        parent.AddChild(child);
                        parent.IsVirtual = false;
                        parent.BeginExpand();
                        browserItems.Add(child);
                        insertedEntities.Push(child);
                    }
                }

                return browserItems;
            }

            return null;
        }
        #endregion

        #region helpers
        protected override void InsertItems(IEnumerable<KeyValuePair<Guid, Guid>> items)
        {
            if (Proxy == null || items == null)
                return;

            base.InsertItems(items);

            foreach (var item in items)
            {
                var entityGuid = item.Key;
                var parentGuid = item.Value;
                var entity = Proxy.EntityManager.GetEntity<IBOEntity>(entityGuid);
                if (entity == null)
                    continue;

                if (TryGetValue(parentGuid, out IList<BrowserItem> parents))
                {
                    foreach (var parent in parents)
                    {
                        // The child goes only under parents whose partition scope admits it; a
                        // parent that already holds it is skipped, so repeated inserts create no
                        // duplicates.
                        if (parent.IsPartition || parent.SpecificPartition == Guid.Empty || entity.Partitions.Contains(parent.SpecificPartition))
                        {
                            if (parent.Contains(entityGuid))
                                continue;

                            var browserItem = CreateBrowserItem(entity);
                            if (browserItem == null)
                                continue;

                            parent.AddChild(browserItem);

                            if (!parent.IsExpanded && parent.CanExpand)
                                parent.BeginExpand();
                        }
                    }
                }
                else if (parentGuid == Guids.SystemConfiguration) // RootParent
                {
                    var browserItem = CreateBrowserItem(entity);
                    if (browserItem == null)
                        continue;

                    AddItem(browserItem);
                }
            }
        }
        #endregion

        /// <summary>
        /// Queries everything from the proxy using the specified query string
        /// </summary>
        protected virtual void QueryUsingFilter(EntityBrowserFilter filter)
        {
            if (filter == null)
                return;

            if (filter.DataSource != null)
            {
                StartRefresh();
                OnQueryCompleted(filter.DataSource);
            }
            else
            {
                Roots = new List<BrowserItem>();
                var query = CreatePageQuery();

                query.State.StateMustBeOff(States.Removed);
                query.ValidFlag = ValidFlags.Virtual | ValidFlags.Valid;

                var types = GetQueryableEntityTypes(filter.EntityTypes);

                foreach (var type in types)
                {
                    query.EntityTypes.Add(type, types[type].ToArray());
                }

                query.CustomTypes.AddRange(types.CustomTypes);

                if (!string.IsNullOrEmpty(filter.TextFilter))
                    query.Name = filter.TextFilter;
                else
                    query.Name = null;

                query.NameSearchMode = SearchMode;
                query.DescriptionSearchMode = SearchMode;
                query.ExcludedGuids = ExcludedEntities;

                if (query.EntityTypes.Contains(EntityType.Role))
                {
                    foreach (var roleGuid in EntityTypes.RoleTypes)
                    {
                        query.EntityTypes.Add(EntityType.Role, new[] { (byte)roleGuid.GetExternalSystemType() });
                    }
                }

                if (EntityOwnerTypes != null)
                    query.EntityExternalSystemTypes = EntityOwnerTypes;

                ApplyQueryStates(query);

                // Get more results, we are more precise with "name" search 

                query.MaxResultsCount = MaximumResults + 1;
                // Asking for one more than MaximumResults (101 rather than 100) lets
                // InsertEntities tell an exact fit from an overflow: a 101st result means the list
                // was cut, and TooManyResults is raised.
                query.TopResult = MaximumResults + 1;
                query.NameOrder = SortingOption.NameAscending;
                OnBeforeQueryLaunched(query);
                ExecuteQuery(query);
                // A numeric search text also runs a second query by logical id. Its completion is
                // accepted through m_logicalIdQueryId and adds its own StartRefresh/StopRefresh
                // pair.
                if (ShowLogicalId && !string.IsNullOrWhiteSpace(filter.TextFilter) && int.TryParse(filter.TextFilter, out var logicalId))
                {
                    var logicalQuery = CreatePageQuery();
                    logicalQuery.State.StateMustBeOff(States.Removed);
                    logicalQuery.ValidFlag = ValidFlags.Virtual | ValidFlags.Valid;
                    logicalQuery.EntityTypes.AddRange(query.EntityTypes);
                    logicalQuery.Name = null;
                    logicalQuery.LogicalId = logicalId;
                    logicalQuery.ExcludedGuids = ExcludedEntities;

                    if (EntityOwnerTypes != null)
                        logicalQuery.EntityExternalSystemTypes = EntityOwnerTypes;

                    ApplyQueryStates(logicalQuery);

                    // Get more results, we are more precise with "name" search 
                    logicalQuery.MaxResultsCount = MaximumResults + 1;
                    logicalQuery.TopResult = MaximumResults + 1;
                    logicalQuery.NameOrder = SortingOption.NameAscending;
                    OnBeforeQueryLaunched(logicalQuery);
                    ExecuteLogicalIdQuery(logicalQuery);
                }
            }
        }

        #region Refresh State

        public void StartRefresh()
        {
            // A counter rather than a flag lets the name query and the logical-id query overlap.
            // OnRefreshing fires only on 0→1 and OnRefreshed only on 1→0, so every StartRefresh
            // needs exactly one StopRefresh.
            int value = Interlocked.Increment(ref m_refreshingCount);
            if (value == 1)
                OnRefreshing();
        }

        public void StopRefresh()
        {
            int value = Interlocked.Decrement(ref m_refreshingCount);
            if (value == 0)
                OnRefreshed();
        }

        #endregion

        #region Proxy Events
        protected virtual void SubscribeProxy()
        {
            if (Proxy != null && Proxy.EntityManager != null)
                Proxy.EntityManager.EntityQueryCompleted += OnProxyEntityQueryCompleted;
        }

        protected virtual void UnsubscribeProxy()
        {
            if (Proxy != null && Proxy.EntityManager != null)
                Proxy.EntityManager.EntityQueryCompleted -= OnProxyEntityQueryCompleted;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Update each <see cref="BrowserItem"/> of the given list, only if the <see cref="BrowserItem.IsExpanded"/> flag is set to true
        /// </summary>
        protected void UpdateEntityMembershipItems(IEnumerable<BrowserItem> members)
        {
            foreach (var item in members)
            {
                if (item.IsExpanded)
                {
                    // An expanded Area outside the current search results cannot be patched in
                    // place, so the whole presenter is refreshed instead.
                    if (!IsFiltered || EntityBrowserPresenter.IsUnderSearchResult(item))
                    {
                        item.BeginCompleteExpand();
                    }
                    else if (item.Entity.Type == EntityType.Area)
                    {
                        Presenter.RefreshAsync(false).FireAndForget();
                    }
                }
                else
                    item.Parent?.Update();
            }
        }

        /// <summary>
        /// Update items
        /// </summary>
        protected override bool UpdateItem(IBOEntity entity, EntityUpdateInfo update)
        {
            var isUpdated = base.UpdateItem(entity, update);

            if (!TryGetValue(entity.EntityGuid, out IList<BrowserItem> items))
                return isUpdated;

            // A snapshot, because the membership updates below can change the underlying list.
            items = new List<BrowserItem>(items);

            // Update of the full item (full load)
            if (update.ValidFlags.HasFlag(ValidFlags.Loaded) && !update.ValidFlags.HasFlag(ValidFlags.LightLoaded))
                return isUpdated;

            // LightLoaded
            // Should be production mode. UpdateAll
            if (update.ValidFlags.HasFlag(ValidFlags.LightLoaded))
            {
                // We should at least have one relevant entity to update membership tree.
                if (this is EntityBrowserRoleView)
                {
                    return isUpdated;
                }

                // Check for any relevant
                if (EntityTypes.Intersect(Define.GlobalTypes.AllHierarchichalEntityTypes).Any(x => x != EntityType.Area))
                {
                    UpdateEntityMembershipItems(items);
                }
            }

            return isUpdated;
        }

        protected virtual async Task InsertEntities(IList<Guid> lst)
        {
            // Copied so the trimming below does not change the caller's list.
            var listGuid = new List<Guid>(lst);

            var lightDataloaded = await PrefetchEntitiesAsync(listGuid);

            bool hasLight = lightDataloaded != null && lightDataloaded.Any();

            var hasTooMuchResults = false;

            // During refresh we don't want to refresh
            // PostMessages or they can run while we are
            // refreshing
            lock (m_object)
            {
                var guids = CreateRootItems();
                if (guids != null)
                {
                    if (IsFiltered && hasLight)
                    {
                        if (listGuid.Count > MaximumResults)
                        {
                            // Caps the list at MaximumResults; the query asked for MaximumResults
                            // + 1 (101), so a 101st result is dropped here and only signals
                            // TooManyResults after the lock is released.
                            listGuid.RemoveAt(MaximumResults);
                            hasTooMuchResults = true;
                        }
                        var items = new List<BrowserItem>();
                        foreach (var item in listGuid)
                        {
                            InsertEntityHierarchy(item);
                            if (Contains(item))
                                foreach (var browserItem in this[item])
                                {
                                    browserItem.IsSearchResult = true;
                                    items.Add(browserItem);
                                }
                        }

                        // While a search is shown, only hits and items under a hit can be checked;
                        // the ancestor chains that were added to show them cannot.
                        foreach (var item in Items)
                        {
                            if (item.IsSearchResult || EntityBrowserPresenter.IsUnderSearchResult(item))
                                item.IsCheckable = true;
                            else
                                item.IsCheckable = false;
                        }

                        // Search hits are only auto-expanded fully when there are few of them, at
                        // most 5, so large result sets do not expand everything at once.
                        if (items.Count <= 5)
                        {
                            foreach (var item in items)
                                item.BeginCompleteExpand();
                        }
                    }

                    foreach (var guid in Roots)
                    {
                        guid.BeginExpand();
                    }
                }
            }

            // Balances the StartRefresh made by ExecuteQuery or ExecuteLogicalIdQuery for this
            // completion.
            StopRefresh();

            if (hasTooMuchResults)
                OnError(EntityBrowserError.TooManyResults);
        }
        #endregion

        #region Private Helpers

        /// <summary>
        /// Expands the parent of the specified <paramref name="guid"/>
        /// </summary>
        private async Task ExpandEntityHierarchy(Guid guid, CancellationToken ct)
        {
            if (m_dicItems.TryGetValue(guid, out IList<BrowserItem> items) && items != null)
            {
                // A snapshot, because expanding can add or remove items in the live list while it
                // is being walked.
                var items2 = new List<BrowserItem>(items);
                foreach (var item in items2)
                {
                    await ExpandParentRecursive(item, ct);
                }
            }
        }

        /// <summary>
        /// Make sure all parent items are expanded correctly
        /// Executes the expansion of every item's parent that are LazyExpandable
        /// </summary>
        private async Task ExpandParentRecursive(BrowserItem item, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            var parent = item.Parent;

            if (parent != null)
            {                
                // Ancestors are expanded top-down, so each parent is loaded before its child is
                // asked to complete expansion.
                await ExpandParentRecursive(parent, ct);
                await parent.CompleteExpandAsync(new List<Guid> { item.Guid }, ct);

                ct.ThrowIfCancellationRequested();
            }
        }
        #endregion
    }
}
