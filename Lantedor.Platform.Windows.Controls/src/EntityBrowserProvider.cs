using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.DataSet.IncidentQuery;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Threading.Tasks;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// The source of the items of an entity browser view (flat, hierarchical, virtual...): it queries the entities,
    /// creates their <see cref="BrowserItem"/>s, keeps them by GUID and follows the changes of the directory.
    /// </summary>
    public abstract class EntityBrowserProvider : DependencyObject, IDisposable
    {
        /// <summary>
        /// What changed on an entity, as the proxy reported it.
        /// </summary>
        public sealed class EntityUpdateInfo
        {
            public EntityUpdateInfo(Guid entityGuid, EntityType entityType, ValidFlags validFlags, bool isLocalUpdate)
            {
                EntityGuid = entityGuid;
                EntityType = entityType;
                ValidFlags = validFlags;
                IsLocalUpdate = isLocalUpdate;
            }

            public Guid EntityGuid { get; }

            public EntityType EntityType { get; }

            public ValidFlags ValidFlags { get; }

            public bool IsLocalUpdate { get; }
        }

        #region Fields

        protected ListCollectionView m_view;
        private IDatastoreProxy m_proxy;
        private bool m_requiresRefresh;
        private bool m_isDisposed;
        private bool m_isSubscribed;
        private int m_refreshingCount;

        #endregion

        #region Events

        public event EventHandler<EntityBrowserErrorEventArgs> Error;

        public event EventHandler Refreshing;

        public event EventHandler Refreshed;

        public event EventHandler RequiresRefreshChanged;

        public event EventHandler<BeforeQueryLaunchedEventArgs> BeforeQueryLaunched;

        public event EventHandler<ItemsAddedEventArgs> ItemsAdded;

        #endregion

        #region Properties

        public IWorkspace Workspace { get; private set; }

        public IDatastoreProxy Proxy => m_proxy;

        public EntityBrowserPresenter Presenter { get; private set; }

        /// <summary>
        /// The entity types shown by the browser (those of the presenter).
        /// </summary>
        public IEntityTypeCollectionData EntityTypes => Presenter?.EntityTypes;

        /// <summary>
        /// Entity types that are mandatory for this view.
        /// </summary>
        public abstract IEntityTypeCollectionData DefaultEntityTypes { get; }

        public abstract IEnumerable<BrowserItem> Items { get; }

        public virtual IList<BrowserItem> this[Guid id] => TryGetValue(id, out var items) ? items : new List<BrowserItem>();

        public virtual ICollectionView View => m_view;

        public virtual bool IsHierarchical => false;

        public virtual bool IsExcludedCheckedItemsSupported => false;

        public virtual bool UseDataVirtualization => false;

        public virtual bool SupportsDragDrop => false;

        public virtual bool SupportSorting => false;

        public virtual bool CanFilterOfflineEntities => true;

        public virtual UserControl ExpansionSite => null;

        public virtual DataTemplate ExtendedInfoTemplate => null;

        public List<Guid> ExcludedEntities { get; set; }

        public List<ExternalSystemType> EntityOwnerTypes { get; set; }

        public StringSearchMode SearchMode { get; set; } = StringSearchMode.Contains;

        /// <summary>
        /// True when the items come from a text filter or a custom source rather than from the whole directory.
        /// </summary>
        public bool IsFiltered { get; protected set; }

        public bool IsRefreshing => m_refreshingCount > 0;

        /// <summary>
        /// Whether an entity can be found by its logical id (the user may see logical ids).
        /// </summary>
        protected bool ShowLogicalId { get; private set; }

        public bool RequiresRefresh
        {
            get { return m_requiresRefresh; }
            set
            {
                if (m_requiresRefresh != value)
                {
                    m_requiresRefresh = value;
                    RequiresRefreshChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        #endregion

        #region Abstract members

        public abstract void AddItem(BrowserItem item);

        public abstract void RemoveItem(BrowserItem item);

        public abstract void ClearItems();

        public abstract bool Contains(Guid id);

        public abstract bool TryGetValue(Guid id, out IList<BrowserItem> items);

        public abstract Task RefreshAsync(EntityBrowserFilter filter, CancellationToken ct);

        public abstract Task<int> EnsureVisibleAsync(Guid id, Guid specificPartition, CancellationToken ct = default(CancellationToken));

        #endregion

        #region Public methods

        public virtual void Initialize(IWorkspace workspace, EntityBrowserPresenter presenter)
        {
            Workspace = workspace;
            Presenter = presenter;
            m_proxy = workspace?.Proxy;
            UpdateShowLogicalId();
        }

        /// <summary>
        /// Creates the item of an entity: the item type registered for its entity type, else a plain item.
        /// </summary>
        public virtual BrowserItem CreateBrowserItem(IBOEntity entity)
        {
            if (entity == null)
            {
                return null;
            }

            var service = Workspace?.Services.Get<Lantedor.Synergis.Common.Interfaces.Services.IEntityBrowserService>();
            var itemType = service?.GetItemType(entity.Type);
            if (itemType != null && typeof(BrowserItem).IsAssignableFrom(itemType))
            {
                return (BrowserItem)Activator.CreateInstance(itemType, Workspace, Presenter, entity);
            }

            return new BrowserItem(Workspace, Presenter, entity);
        }

        public virtual bool IsSelectable(BrowserItem item)
        {
            return item != null && !item.IsEmpty && item.Entity != null;
        }

        /// <summary>
        /// Whether the item is shown unchecked because of its parent (it has none, or it is not checked).
        /// </summary>
        public virtual bool IsUncheckedByParent(BrowserItem item)
        {
            return item.Parent == null || !item.Parent.IsChecked;
        }

        public virtual bool CanAddItem(BrowserItem item)
        {
            return item != null && (ExcludedEntities == null || !ExcludedEntities.Contains(item.Guid));
        }

        public virtual bool CanInsertEntity(IBOEntity entity)
        {
            if (entity == null)
            {
                return false;
            }

            if (ExcludedEntities != null && ExcludedEntities.Contains(entity.EntityGuid))
            {
                return false;
            }

            if (EntityOwnerTypes != null && EntityOwnerTypes.Count > 0 && entity.Owners != null
                && !EntityOwnerTypes.Contains(entity.Owners.MasterRoleType))
            {
                return false;
            }

            return EntityTypes == null || EntityTypes.Count == 0 || EntityTypes.Contains(entity.Type);
        }

        /// <summary>
        /// Adds the entity types the view needs to show the given ones (e.g. the containers of a hierarchy).
        /// </summary>
        public virtual IEntityTypeCollectionData ExpandEntityTypes(IEntityTypeCollectionData entityTypes)
        {
            var result = new EntityTypeCollectionData();
            result.AddRange(entityTypes);
            result.AddRange(DefaultEntityTypes);
            return result;
        }

        /// <summary>
        /// The entity types that are queried for the given shown types.
        /// </summary>
        public virtual IEntityTypeCollectionData GetQueryableEntityTypes(IEntityTypeCollectionData entityTypes)
        {
            return FilterEntityTypes(Proxy, entityTypes);
        }

        public virtual void CheckAll()
        {
            foreach (var item in Items.ToList())
            {
                item.InheritCheck(true, notify: true);
            }
        }

        public virtual void UncheckAll()
        {
            foreach (var item in Items.ToList())
            {
                item.InheritCheck(false, notify: true);
            }
        }

        public virtual void Cancel()
        {
            m_refreshingCount = 0;
        }

        public virtual void RefreshView()
        {
            m_view?.Refresh();
        }

        public virtual void IndexesOf(Guid id, out IList<int> indexes)
        {
            indexes = new List<int>();
            var index = 0;
            foreach (var item in Items)
            {
                if (item.Guid == id)
                {
                    indexes.Add(index);
                }

                index++;
            }
        }

        /// <summary>
        /// Checks the given items and unchecks the others given; false when one of them is not loaded.
        /// </summary>
        public virtual Task<bool> SetCheckedItemsAsync(IEnumerable<Guid> checkedItems, IEnumerable<Guid> uncheckedItems, CancellationToken ct)
        {
            var allFound = true;
            foreach (var guid in checkedItems ?? Enumerable.Empty<Guid>())
            {
                ct.ThrowIfCancellationRequested();
                allFound &= SetCheck(guid, true);
            }

            foreach (var guid in uncheckedItems ?? Enumerable.Empty<Guid>())
            {
                ct.ThrowIfCancellationRequested();
                allFound &= SetCheck(guid, false);
            }

            return Task.FromResult(allFound);
        }

        /// <summary>
        /// Loads into the proxy's cache the entities that are not there yet; returns the GUIDs it asked for.
        /// </summary>
        public async Task<IList<Guid>> PrefetchEntitiesAsync(IEnumerable<Guid> guids, CancellationToken ct = default(CancellationToken))
        {
            var list = guids?.ToList() ?? new List<Guid>();
            var loaded = await PrefetchEntitiesAsync(Proxy, list, ct);
            if (Proxy == null)
            {
                return loaded;
            }

            var entities = list.Select(g => Proxy.EntityManager.GetEntity<IBOEntity>(g)).Where(e => e != null).ToList();
            if (entities.Count > 0)
            {
                var query = new EntityGuidQuery();
                PopulatePrefetchQuery(entities, query);
                if (query.QueryData.Count > 0)
                {
                    await Proxy.EntityManager.EntityQueryAsync(query);
                    ct.ThrowIfCancellationRequested();
                }

                await PrefetchDependencies(entities, ct);
            }

            return loaded;
        }

        internal static async Task<IList<Guid>> PrefetchEntitiesAsync(IDatastoreProxy proxy, IEnumerable<Guid> guids, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            IList<Guid> missing = new List<Guid>();
            if (proxy == null || guids == null)
            {
                return missing;
            }

            var query = new EntityGuidQuery();
            foreach (var guid in guids.Distinct())
            {
                if (!proxy.EntityManager.EntityExist(guid, true))
                {
                    missing.Add(guid);
                    query.AddQuery(guid, EntityType.None, ValidFlags.Name | ValidFlags.Icon | ValidFlags.RunningState);
                }
            }

            if (missing.Count > 0)
            {
                await proxy.EntityManager.EntityQueryAsync(query);
                ct.ThrowIfCancellationRequested();
            }

            return missing;
        }

        /// <summary>
        /// Keeps the entity types the connected user can query: all when no proxy is connected.
        /// </summary>
        public static IEntityTypeCollectionData FilterEntityTypes(IDatastoreProxy proxy, IEntityTypeCollectionData entityTypes)
        {
            var result = new EntityTypeCollectionData();
            if (entityTypes == null)
            {
                return result;
            }

            foreach (EntityType type in entityTypes)
            {
                if (type == EntityType.None)
                {
                    continue;
                }

                if (proxy == null || proxy.IsAdministrator || proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel.View, type))
                {
                    result.Add(type);
                }
            }

            return result;
        }

        /// <summary>
        /// Starts following the entity changes of the proxy.
        /// </summary>
        public void Subscribe()
        {
            if (!m_isSubscribed && Proxy != null)
            {
                Proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
                Proxy.EntityManager.EntityAdded += OnProxyEntityAddedHandler;
                Proxy.EntityManager.EntityRemoved += OnProxyEntityRemovedHandler;
                Proxy.LoggedOff += OnProxyLoggedOffHandler;
                m_isSubscribed = true;
            }
        }

        public void Unsubscribe()
        {
            if (m_isSubscribed && Proxy != null)
            {
                Proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
                Proxy.EntityManager.EntityAdded -= OnProxyEntityAddedHandler;
                Proxy.EntityManager.EntityRemoved -= OnProxyEntityRemovedHandler;
                Proxy.LoggedOff -= OnProxyLoggedOffHandler;
                m_isSubscribed = false;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Protected methods

        protected virtual void Dispose(bool disposing)
        {
            if (m_isDisposed)
            {
                return;
            }

            m_isDisposed = true;
            if (disposing)
            {
                Unsubscribe();
                ClearItems();
            }
        }

        /// <summary>
        /// Passes a change of an entity to its items; true when one of them was updated.
        /// </summary>
        protected virtual bool UpdateItem(IBOEntity entity, EntityUpdateInfo update)
        {
            if (entity == null || !TryGetValue(entity.EntityGuid, out var items))
            {
                return false;
            }

            foreach (var item in items.ToList())
            {
                item.Invalidate(update.ValidFlags);
            }

            return items.Count > 0;
        }

        /// <summary>
        /// Adds the items of entities that appeared in the directory, when the view shows them.
        /// </summary>
        protected virtual Task OnProxyEntityAdded(EntityAddedEventArgs e)
        {
            if (IsFiltered || Proxy == null)
            {
                return Task.CompletedTask;
            }

            var added = new List<BrowserItem>();
            foreach (var data in e.Updates)
            {
                var entity = Proxy.EntityManager.GetEntity<IBOEntity>(data.EntityGuid);
                if (entity != null && !IsHierarchical && CanInsertEntity(entity) && !Contains(entity.EntityGuid))
                {
                    var item = CreateBrowserItem(entity);
                    if (item != null && CanAddItem(item))
                    {
                        AddItem(item);
                        added.Add(item);
                    }
                }
            }

            if (added.Count > 0)
            {
                OnItemsAdded(added);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Removes the items below their parents of entities that left the directory.
        /// </summary>
        protected virtual Task OnProxyEntityRemoved(EntityRemovedEventArgs e)
        {
            foreach (var data in e.Updates)
            {
                if (TryGetValue(data.EntityGuid, out var items))
                {
                    foreach (var item in items.ToList())
                    {
                        item.Parent?.RemoveChild(item);
                    }
                }
            }

            return Task.CompletedTask;
        }

        protected virtual void OnProxyLoggedOff(LoggedOffEventArgs e)
        {
            Cancel();
            ClearItems();
        }

        /// <summary>
        /// A child relation of the item was removed: an expanded item loads its children again, and the presenter
        /// recomputes the check state of the parents.
        /// </summary>
        protected void OnRelationRemoved(BrowserItem parent)
        {
            if (parent == null)
            {
                return;
            }

            if (parent.IsExpanded)
            {
                parent.BeginCompleteExpand();
            }

            Presenter?.DoUpdateParentCheck();
        }

        /// <summary>
        /// Hook called with (entity, parent) pairs before they are placed in the view.
        /// </summary>
        protected virtual void InsertItems(IEnumerable<KeyValuePair<Guid, Guid>> items)
        {
        }

        /// <summary>
        /// Hook to change a search query before it is launched (e.g. drop sub-types).
        /// </summary>
        public virtual void OnBeforeSearchQueryLaunched(EntityPageQuery query)
        {
        }

        /// <summary>
        /// Lets a view drop entities from the raw result of an advanced search before they are prefetched (for
        /// instance those the user may not see); keeps every result by default.
        /// </summary>
        public virtual void FilterAdvancedSearchResults(EntityQueryCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Whether the current page is loaded again by itself after a change.
        /// </summary>
        public virtual bool IsReloadPageAutomaticly => false;

        /// <summary>
        /// Adds to the prefetch query what the items of these entities need beyond their light data (already loaded
        /// by <see cref="PrefetchEntitiesAsync(IEnumerable{Guid}, CancellationToken)"/>); nothing by default.
        /// </summary>
        protected virtual void PopulatePrefetchQuery(List<IBOEntity> entities, EntityGuidQuery query)
        {
        }

        /// <summary>
        /// Loads what the items of these entities depend on (parents, owners...); nothing by default.
        /// </summary>
        protected virtual Task PrefetchDependencies(List<IBOEntity> entities, CancellationToken ct)
        {
            return Task.CompletedTask;
        }

        public IEntityTypeCollectionData FilterEntityTypes(IEntityTypeCollectionData entityTypes)
        {
            return FilterEntityTypes(Proxy, entityTypes);
        }

        protected void UpdateShowLogicalId()
        {
            // Logical ids can be looked up once a proxy is connected.
            ShowLogicalId = Proxy != null;
        }

        /// <summary>
        /// Adds the load flags of the browser to a query: the items need the name, icon and running state.
        /// </summary>
        protected void ApplyQueryStates(EntityPageQuery query)
        {
            query.ValidFlag |= ValidFlags.Name | ValidFlags.Icon | ValidFlags.RunningState;
        }

        protected void OnBeforeQueryLaunched(IEntityQuery query)
        {
            BeforeQueryLaunched?.Invoke(this, new BeforeQueryLaunchedEventArgs(query));
        }

        protected void OnRefreshing()
        {
            m_refreshingCount++;
            Refreshing?.Invoke(this, EventArgs.Empty);
        }

        protected void OnRefreshed()
        {
            if (m_refreshingCount > 0)
            {
                m_refreshingCount--;
            }

            Refreshed?.Invoke(this, EventArgs.Empty);
        }

        protected void OnItemsAdded(IList<BrowserItem> items)
        {
            ItemsAdded?.Invoke(this, new ItemsAddedEventArgs(items));
        }

        protected void OnError(EntityBrowserError error)
        {
            Error?.Invoke(this, new EntityBrowserErrorEventArgs(error));
        }

        #endregion

        #region Private methods

        private bool SetCheck(Guid guid, bool value)
        {
            if (!TryGetValue(guid, out var items) || items.Count == 0)
            {
                return false;
            }

            foreach (var item in items)
            {
                item.InheritCheck(value, notify: true);
            }

            return true;
        }

        private void OnProxyLoggedOffHandler(object sender, LoggedOffEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() => OnProxyLoggedOff(e)));
        }

        private void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() => DispatchEntityInvalidated(e)));
        }

        private void OnProxyEntityAddedHandler(object sender, EntityAddedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() => TaskEx.FireAndForget(OnProxyEntityAdded(e))));
        }

        private void OnProxyEntityRemovedHandler(object sender, EntityRemovedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() => TaskEx.FireAndForget(OnProxyEntityRemoved(e))));
        }

        private void DispatchEntityInvalidated(EntityInvalidatedEventArgs e)
        {
            if (m_isDisposed || Proxy == null)
            {
                return;
            }

            foreach (var update in e.Updates)
            {
                var entity = Proxy.EntityManager.GetEntity<IBOEntity>(update.EntityGuid);
                if (entity != null)
                {
                    UpdateItem(entity, new EntityUpdateInfo(update.EntityGuid, update.EntityType, (ValidFlags)update.ValidFlag, e.IsLocalUpdate));
                }
            }
        }

        #endregion
    }
}
