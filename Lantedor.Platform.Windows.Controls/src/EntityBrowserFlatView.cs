/*
 * Keeps a flat, non-hierarchical list of browser items for an entity browser and fills it either
 * from an explicit list of entity ids or from entity queries against the proxy. Items live in an
 * ObservableCollection mirrored by a Guid-keyed dictionary, so each entity appears at most once.
 * The default ListCollectionView over that collection applies the presenter's filter and supplies
 * the indexes used by EnsureVisibleAsync. Every fill path goes through AddItem, which checks
 * exclusions, CanAddItem, duplicates and feature availability. Initialize must run before use,
 * since it installs the filter, and AddItem reads the presenter's checked items.
 */
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Threading;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// A provider that doesn't display hierarchical entities.
    /// </summary>
    public class EntityBrowserFlatView : EntityBrowserProvider
    {
        #region Fields

        /// <summary>
        /// Both collections change together in AddItem, RemoveItem and ClearItems. The dictionary
        /// provides lookups and the duplicate check, and the observable collection is what the view
        /// shows.
        /// </summary>
        private readonly Dictionary<Guid, BrowserItem> m_dicItems = new Dictionary<Guid, BrowserItem>();
        private readonly ObservableCollection<BrowserItem> m_items = new ObservableCollection<BrowserItem>();

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityBrowserFlatView"/> class.
        /// </summary>
        public EntityBrowserFlatView()
        {
            // GetDefaultView returns the same view for the same collection, so any other user of
            // the default view over m_items shares its filter and ordering.
            m_view = CollectionViewSource.GetDefaultView(m_items) as ListCollectionView;
        }

        #endregion Constructors

        #region Properties

        /// <inheritdoc />
        public override IEntityTypeCollectionData DefaultEntityTypes
        {
            get
            {
                return new EntityTypeCollectionData();
            }
        }

        /// <summary>
        /// Gets or sets the external system the browser will filter for.
        /// </summary>
        public Guid ExternalSystem { get; set; }

        /// <inheritdoc />
        public override bool IsExcludedCheckedItemsSupported
        {
            get
            {
                return false;
            }
        }

        /// <inheritdoc />
        public override bool IsHierarchical
        {
            get
            {
                return false;
            }
        }

        /// <inheritdoc />
        public override IEnumerable<BrowserItem> Items
        {
            get
            {
                return m_items;
            }
        }

        /// <inheritdoc />
        public override bool UseDataVirtualization
        {
            get
            {
                return false;
            }
        }

        #endregion Properties

        #region Methods
        /// <summary>
        /// New entities are not inserted here. The first added entity of a browsed type that is not
        /// yet listed sets RequiresRefresh and stops, leaving insertion to a later refresh.
        /// Entities of other types, or ones already present, change nothing.
        /// </summary>
        protected override async Task OnProxyEntityAdded(EntityAddedEventArgs e)
        {
            await base.OnProxyEntityAdded(e);

            foreach (var data in e.Updates)
            {
                if (EntityTypes.Contains(data.EntityType) && !m_dicItems.ContainsKey(data.EntityGuid))
                {
                    RequiresRefresh = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Removed entities are dropped from both collections; in this provider TryGetValue yields
        /// at most one item per id.
        /// </summary>
        protected override async Task OnProxyEntityRemoved(EntityRemovedEventArgs e)
        {
            await base.OnProxyEntityRemoved(e);
            foreach (var data in e.Updates)
            {
                if (TryGetValue(data.EntityGuid, out IList<BrowserItem> items))
                {
                    foreach (var item in items)
                    {
                        RemoveItem(item);
                    }
                }
            }
        }

        /// <inheritdoc />
        public override void AddItem(BrowserItem item)
        {
            // A null item throws. The remaining checks run in order (excluded ids, CanAddItem,
            // then duplicate and availability), and a rejected item is ignored without any report.
            if (item == null)
            {
                throw new ArgumentNullException();
            }

            if (ExcludedEntities != null && ExcludedEntities.Contains(item.Guid))
            {
                return;
            }

            if (!CanAddItem(item))
            {
                return;
            }

            // The checked state is restored from the presenter's checked ids before the duplicate
            // and availability checks, so it is set on the item even when the item is then not
            // added.
            if (Presenter.CheckedItems.Contains(item.Guid))
            {
                item.IsChecked = true;
            }

            var entityType = item.Entity.Type;
            if (!m_dicItems.ContainsKey(item.Guid) && item.Entity != null && FeatureAvailabilityManager.Instance.IsAvailable(entityType))
            {
                // A device needs two features to be available: its entity type, and the parent
                // unit type derived from its subtype. If the parent unit type is unavailable, the
                // device is skipped.
                if (entityType == EntityType.Device)
                {
                    var deviceType = (DeviceType)item.Entity.SubType;
                    if (!FeatureAvailabilityManager.Instance.IsAvailable(deviceType.GetParentUnitType()))
                    {
                        return;
                    }
                }

                m_items.Add(item);
                m_dicItems.Add(item.Guid, item);
            }
        }

        /// <inheritdoc />
        public override async Task<int> EnsureVisibleAsync(Guid id, Guid specificPartition, CancellationToken ct = default)
        {
            // Returns the item's index in the filtered view and refreshes through the presenter at
            // most once when the id is not yet listed. A result of -1 means the item is still
            // missing after that refresh or is hidden by the view's filter.
            ct.ThrowIfCancellationRequested();

            int index = -1;

            if (m_dicItems.TryGetValue(id, out var item))
            {
                index = m_view.IndexOf(item);
            }
            else
            {
                await Presenter.RefreshAsync(false);
                if (m_dicItems.TryGetValue(id, out item))
                {
                    index = m_view.IndexOf(item);
                }
            }

            return index;
        }

        /// <inheritdoc />
        public override void CheckAll()
        {
            // Enumerates a copy, so changes to m_items made while IsChecked is being set cannot
            // invalidate the loop.
            BrowserItem[] myItems = m_items.ToArray();
            foreach (var item in myItems)
            {
                item.IsChecked = true;
            }
        }

        /// <inheritdoc />
        public override void ClearItems()
        {
            // Items are disposed only here; RemoveItem takes items out without disposing them.
            foreach (var item in m_items)
            {
                item.Dispose();
            }
            m_items.Clear();
            m_dicItems.Clear();
        }

        /// <inheritdoc />
        public override bool Contains(Guid id)
        {
            return m_dicItems.ContainsKey(id);
        }

        /// <inheritdoc />
        public override void Initialize(IWorkspace workspace, EntityBrowserPresenter presenter)
        {
            base.Initialize(workspace, presenter);

            // The view's filter delegates to the presenter, so RefreshView re-evaluates every item
            // through presenter.FilterEntity.
            m_view.Filter = new Predicate<object>(presenter.FilterEntity);
        }

        /// <inheritdoc />
        public override async Task RefreshAsync(EntityBrowserFilter filter, CancellationToken ct)
        {
            // Checked before OnRefreshing and ClearItems, so a refresh cancelled at this point
            // leaves the current list untouched. A later cancellation throws with the list cleared
            // or partly filled, and OnRefreshed is not called.
            ct.ThrowIfCancellationRequested();

            OnRefreshing();
            ClearItems();

            IEntityTypeCollectionData queryableEntityTypes = GetQueryableEntityTypes(filter.EntityTypes);
            // A data source replaces querying: its ids are prefetched and resolved one by one,
            // unknown ids are dropped, and the rest pass through AddItem. The text filter is not
            // applied in this branch.
            if (filter.DataSource != null)
            {
                var entities = new List<Guid>(filter.DataSource);
                await PrefetchEntitiesAsync(entities, ct);

                ct.ThrowIfCancellationRequested();

                var entitiesToAdd = new List<IBOEntity>();

                foreach (Guid entity in entities)
                {
                    var entityToAdd = Proxy.EntityManager.GetEntity<IBOEntity>(entity);
                    if (entityToAdd != null)
                    {
                        entitiesToAdd.Add(entityToAdd);
                    }
                }

                foreach (var entityToAdd in entitiesToAdd)
                {
                    var item = CreateBrowserItem(entityToAdd);
                    if (item != null)
                    {
                        AddItem(item);
                    }
                }
            }
            else if (queryableEntityTypes.Count > 0)
            {
                UpdateShowLogicalId();

                ClearItems();
                EntityPageQuery postQuery = CreatePageQuery();
                // A non-empty text filter becomes a name-prefix match; for example, "Cam" finds
                // names starting with Cam.
                if (!string.IsNullOrEmpty(filter.TextFilter))
                {
                    postQuery.Name = filter.TextFilter;
                    postQuery.NameSearchMode = StringSearchMode.STARTING_WITH;
                }
                // When roles are browsed, one Role entry is added per role type, carrying that
                // role's external system type as a byte.
                if (postQuery.EntityTypes.Contains(EntityType.Role))
                {
                    foreach (Guid roleType in EntityTypes.RoleTypes)
                    {
                        postQuery.EntityTypes.Add(EntityType.Role, new[] { (byte)RoleGuids.GetExternalSystemType(roleType) });
                    }
                }
                if (EntityOwnerTypes != null)
                {
                    postQuery.EntityExternalSystemTypes = EntityOwnerTypes;
                }
                if (ExternalSystem != Guid.Empty)
                {
                    postQuery.ExternalSystem = ExternalSystem;
                }
                // Asks for the first page, with the result count capped at 10000 entities.
                postQuery.Page = 1;
                postQuery.PageSize = -1;
                postQuery.MaxResultsCount = 10000;

                OnBeforeQueryLaunched(postQuery);

                var results = await Proxy.EntityManager.EntityQueryAsync(postQuery).NoCapture();

                ct.ThrowIfCancellationRequested();

                if (results != null)
                {
                    var entities = results.Results;
                    await PrefetchEntitiesAsync(entities, ct).NoCapture();

                    ct.ThrowIfCancellationRequested();

                    var entitiesToAdd = new List<IBOEntity>();

                    foreach (Guid entity in entities)
                    {
                        var entityToAdd = Proxy.EntityManager.GetEntity<IBOEntity>(entity);
                        if (entityToAdd != null)
                        {
                            entitiesToAdd.Add(entityToAdd);
                        }
                    }

                    // Switches back to the dispatcher before InsertQueryResults, because that
                    // method changes the collection the view is bound to.
                    await TaskEx.SwitchToThread(Dispatcher);

                    InsertQueryResults(entitiesToAdd);
                }

                int logicalId;
                // A second query by logical id runs only when logical ids are shown and the whole
                // text parses as an int. For example, "42" queries LogicalId 42, while "Cam" or "4
                // 2" skip it. Its results are appended, and AddItem's duplicate check keeps an
                // entity matched by both queries listed once.
                if (ShowLogicalId && !string.IsNullOrWhiteSpace(filter.TextFilter) && int.TryParse(filter.TextFilter, out logicalId))
                {
                    EntityPageQuery postQueryLogicalId = CreatePageQuery();
                    // Name is cleared so this query filters on LogicalId rather than name. Like the
                    // name query, it restricts to ExternalSystem when one is set.
                    postQueryLogicalId.Name = null;
                    postQueryLogicalId.LogicalId = logicalId;
                    if (postQueryLogicalId.EntityTypes.Contains(EntityType.Role))
                    {
                        foreach (Guid roleType in EntityTypes.RoleTypes)
                        {
                            postQueryLogicalId.EntityTypes.Add(EntityType.Role, new[] { (byte)RoleGuids.GetExternalSystemType(roleType) });
                        }
                    }
                    if (EntityOwnerTypes != null)
                    {
                        postQueryLogicalId.EntityExternalSystemTypes = EntityOwnerTypes;
                    }
                    if (ExternalSystem != Guid.Empty)
                    {
                        postQueryLogicalId.ExternalSystem = ExternalSystem;
                    }
                    postQueryLogicalId.Page = 1;
                    postQueryLogicalId.PageSize = -1;
                    postQueryLogicalId.MaxResultsCount = 10000;

                    OnBeforeQueryLaunched(postQueryLogicalId);

                    var resultsLogicalId = await Proxy.EntityManager.EntityQueryAsync(postQueryLogicalId).NoCapture();

                    ct.ThrowIfCancellationRequested();

                    if (resultsLogicalId != null)
                    {
                        var entities = resultsLogicalId.Results;
                        await PrefetchEntitiesAsync(entities, ct).NoCapture();

                        ct.ThrowIfCancellationRequested();

                        var entitiesToAdd = new List<IBOEntity>();

                        foreach (Guid entity in entities)
                        {
                            var entityToAdd = Proxy.EntityManager.GetEntity<IBOEntity>(entity);
                            if (entityToAdd != null)
                            {
                                entitiesToAdd.Add(entityToAdd);
                            }
                        }

                        await TaskEx.SwitchToThread(Dispatcher);

                        InsertQueryResults(entitiesToAdd);
                    }
                }

            }

            // Reached whichever branch ran, including when nothing was queried.
            OnRefreshed();
        }

        /// <inheritdoc />
        public override void RefreshView()
        {
            // ListCollectionView.Refresh re-runs the filter over all items and rebuilds the view.
            m_view.Refresh();
        }

        /// <inheritdoc />
        public override void RemoveItem(BrowserItem item)
        {
            m_items.Remove(item);
            m_dicItems.Remove(item.Guid);
        }

        /// <inheritdoc />
        public override bool TryGetValue(Guid id, out IList<BrowserItem> items)
        {
            // Wraps the single item in a new list. On a miss, items stays null and false is
            // returned.
            items = null;
            if (m_dicItems.TryGetValue(id, out var item))
            {
                items = new List<BrowserItem>() { item };
            }

            return items != null;
        }

        /// <inheritdoc />
        public override void UncheckAll()
        {
            BrowserItem[] myItems = m_items.ToArray();
            foreach (var item in myItems)
            {
                item.IsChecked = false;
            }
        }

        /// <summary>
        /// Creates the entity page query needed to refresh the browser.
        /// </summary>
        protected virtual EntityPageQuery CreatePageQuery()
        {
            // Each call builds a fresh query, so the name query and the logical id query share no
            // state. The base settings are the browsed types, four valid flags, sVisibleToAdmin
            // required off, and the excluded ids. ApplyQueryStates runs last and can change these
            // before callers set a name or logical id.
            EntityPageQuery postQuery = new EntityPageQuery();
            postQuery.EntityTypes.AddRange(EntityTypes);
            postQuery.ValidFlag = ValidFlags.Enabled | ValidFlags.Covert | ValidFlags.Overriden | ValidFlags.Local;
            postQuery.State.StateMustBeOff(States.sVisibleToAdmin);
            postQuery.ExcludedGuids = ExcludedEntities;
            ApplyQueryStates(postQuery);
            return postQuery;
        }

        /// <summary>
        /// Inserts entities into the list.
        /// </summary>
        /// <param name="entities"></param>
        protected virtual void InsertQueryResults(IEnumerable<IBOEntity> entities)
        {
            // CreateBrowserItem may return null, and such results are skipped; every other item
            // still goes through AddItem's checks.
            foreach (IBOEntity entity in entities)
            {
                BrowserItem item = CreateBrowserItem(entity);
                if (item != null)
                {
                    AddItem(item);
                }
            }
        }
        #endregion Methods
    }
}
