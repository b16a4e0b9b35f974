/*
 * Presents entities in a browser through a paged, virtualizing collection that pulls counts and
 * pages of entity ids from the entity manager's page queries, or from a filter's explicit id list.
 * The collection calls back into FetchCount and FetchRange. Fetch trims each server page to the
 * requested window and prefetches entity data, and BuildItems turns the ids into browser items on
 * the dispatcher thread. RefreshAsync stores the filter that every later fetch and count reads,
 * then either scrolls to a selected entity, prefetches the filter's ids, or just forces a recount.
 * EnsureVisibleAsync keeps one in-flight request and disconnects the presenter's items source
 * while it resolves an index and loads the page there.
 */
using Lantedor.RoleManagement;
using Lantedor.Sentinel.Common.Config;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Configuration.ApplicationSettings;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Synergis.Windows.Controls;
using Lantedor.Windows.Controls;
using Lantedor.Windows.Data.VirtualizingCollection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// a browser impl with data virtualization or in-mem usage
    /// </summary>
    public class EntityBrowserVirtualView : EntityBrowserProvider, IItemsProvider<BrowserItem>, ITextSearchProvider
    {
        /// <summary>
        /// Paged collection that backs Items. It calls FetchCount and FetchRange on this object and
        /// raises IsLoadingChanged. It is set to null on dispose.
        /// </summary>
        private AsyncVirtualizingCollection m_virtualItems;
        /// <summary>
        /// Entity id and token of the EnsureVisibleAsync call now in progress.
        /// EnsureVisibleContext.Empty, or the default struct before any call, means no request is
        /// active.
        /// </summary>
        private EnsureVisibleContext m_currentEnsureVisibleContext;

        /// <summary>
        /// Number of items per page for the virtual collection and for the range loaded by
        /// EnsureVisibleAsync. The static constructor may replace the default of 100 with the
        /// configured value.
        /// </summary>
        public static int PageSize { get; private set; } = 100;

        /// <summary>
        /// Determines whether this item can be added in the browser.
        /// </summary>
        /// <param name="item">Item.</param>
        public override bool CanAddItem(BrowserItem item)
        {
            // Only a null item is rejected. BuildItems relies on this to decide whether to keep or
            // remove a created item.
            return item != null;
        }

        /// <summary>
        /// Gets a value indicating whether user can filter offline entities.
        /// </summary>
        /// <value><c>true</c> if user can filter offline entities; otherwise, <c>false</c>.</value>
        public override bool CanFilterOfflineEntities
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the default entity types.
        /// </summary>
        /// <value>The default entity types.</value>
        public override IEntityTypeCollectionData DefaultEntityTypes
        {
            get { return new EntityTypeCollectionData(); }
        }

        public EntityBrowserFilter Filter { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is excluded checked items supported.
        /// </summary>
        /// <value><c>true</c> if this instance is excluded checked items supported; otherwise, <c>false</c>.</value>
        public override bool IsExcludedCheckedItemsSupported
        {
            get { return false; }
        }

        /// <summary>
        /// Determines whether [is hierarchy supported].
        /// </summary>
        /// <returns><c>true</c> if [is hierarchy supported]; otherwise, <c>false</c>.</returns>
        public override bool IsHierarchical
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is reload page automaticly.
        /// </summary>
        /// <value><c>true</c> if this instance is reload page automaticly; otherwise, <c>false</c>.</value>
        public override bool IsReloadPageAutomaticly
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a collection of items to display in the browser.
        /// </summary>
        public override IEnumerable<BrowserItem> Items
        {
            // Exposes the virtual collection itself, so the default collection view taken in the
            // constructor wraps it.
            get { return m_virtualItems; }
        }

        public override bool SupportSorting
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether [use data virtualization].
        /// </summary>
        /// <value><c>true</c> if [use data virtualization]; otherwise, <c>false</c>.</value>
        public override bool UseDataVirtualization
        {
            get { return true; }
        }

        /// <summary>
        /// Set during Fetch to the flags built for each entity in turn, so after a fetch it holds
        /// the flags of the last entity processed.
        /// </summary>
        protected virtual ValidFlags PrefetchValidFlags { get; private set; }

        static EntityBrowserVirtualView()
        {
            // When the current configuration is not a UI configuration, PageSize keeps its default
            // of 100.
            UiApplicationConfigurationBase applicationConfig = ApplicationConfigurationBase.GetCurrentConfiguration() as UiApplicationConfigurationBase;
            if (applicationConfig != null)
            {
                PageSize = applicationConfig.Presentation.PageSize;
            }
        }

        public EntityBrowserVirtualView() : this(true)
        {
        }

        public EntityBrowserVirtualView(bool startQueueMsgThread)
        {
            // The flag is passed on to the collection unchanged; the parameterless constructor
            // passes true.
            m_virtualItems = new AsyncVirtualizingCollection(this, PageSize, startQueueMsgThread);
            m_virtualItems.IsLoadingChanged += OnVirtualItemsIsLoadingChanged;
            // m_view is the default view over the virtual collection, and GetIndex reads positions
            // from it.
            m_view = CollectionViewSource.GetDefaultView(Items) as ListCollectionView;
        }

        protected override void Dispose(bool disposing)
        {
            // The handler is detached before the collection is disposed, so no loading
            // notification reaches this object afterwards.
            base.Dispose(disposing);
            if (m_virtualItems != null)
            {
                m_virtualItems.IsLoadingChanged -= OnVirtualItemsIsLoadingChanged;
                m_virtualItems.Dispose();
                m_virtualItems = null;
            }
        }

        protected async override Task OnProxyEntityAdded(EntityAddedEventArgs e)
        {
            await base.OnProxyEntityAdded(e);
            // New entities are ignored while a refresh or page load is running, since that load
            // reads the current server state anyway.
            if (Proxy != null && !IsRefreshing && !m_virtualItems.IsLoading)
            {
                foreach (var data in e.Updates)
                {
                    // The first added entity that is not already shown and passes CanInsertEntity
                    // marks the browser for refresh. Later updates are then skipped.
                    if (!Contains(data.EntityGuid))
                    {
                        IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(data.EntityGuid);
                        if (entity != null && CanInsertEntity(entity))
                        {
                            RequiresRefresh = true;
                            break;
                        }
                    }
                }
            }
        }

        protected override void OnProxyLoggedOff(LoggedOffEventArgs e)
        {
            if (m_virtualItems != null)
            {
                m_virtualItems.Cleanup();
            }
        }


        /// <summary>
        /// Raised by the collection when loading starts or stops. It is marshalled with BeginInvoke
        /// so OnRefreshing and OnRefreshed run on the dispatcher thread without blocking the
        /// raiser.
        /// </summary>
        private void OnVirtualItemsIsLoadingChanged(object sender, EventArgs e)
        {
            if (m_virtualItems.IsLoading)
            {
                Dispatcher.BeginInvoke(new Action(OnRefreshing));
            }
            else
            {
                Dispatcher.BeginInvoke(new Action(OnRefreshed));
            }
        }

        #region EntityBrowserProvider Functions

        /// <summary>
        /// Adds an item in the browser.
        /// </summary>
        /// <param name="item">Item.</param>
        public override void AddItem(BrowserItem item)
        {
        }

        /// <summary>
        /// Ensures the visible.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>Task&lt;System.Int32&gt;.</returns>
        public async override Task<int> EnsureVisibleAsync(Guid id, Guid specificPartition, CancellationToken ct = default(CancellationToken))
        {
            // Resolves the position of an entity in the full server-side list, loads the page
            // starting there and forces a recount. It returns that index, or -1 when not found or
            // when the same entity is already being resolved.
            ct.ThrowIfCancellationRequested();
            int index = -1;
            EnsureVisibleContext currentCt = new EnsureVisibleContext(id, ct);

            // A second request for the same entity while the first is still live returns -1 at
            // once. A cancelled earlier request for it is replaced.
            if (currentCt.EntityId == m_currentEnsureVisibleContext.EntityId)
            {
                if (!m_currentEnsureVisibleContext.CancellationToken.IsCancellationRequested)
                {
                    return index;
                }
            }

            m_currentEnsureVisibleContext = currentCt;

            // The items source stays disconnected until the request that owns the current context
            // finishes, so the presenter does not follow the intermediate loads.
            Presenter.DisconnectItemsSource();
            try
            {
                // GetIndex runs through the collection's queue rather than directly, so it is
                // ordered with the collection's other queued work. index is captured by the
                // closure.
                await Task.Factory.FromAsync(m_virtualItems.QueueFunc(() =>
                {
                    index = GetIndex(id);
                }, null, null), _ => { });
                ct.ThrowIfCancellationRequested();

                // Loads PageSize items starting at the resolved index. With index -1 the range
                // start is -1.
                await Task.Factory.FromAsync(m_virtualItems.BeginFetchRange(index, PageSize), _ => { });
                ct.ThrowIfCancellationRequested();

                await Task.Factory.FromAsync(m_virtualItems.InvalidateCount(), _ => { });
                ct.ThrowIfCancellationRequested();
            }
            finally
            {
                // Only the request whose token is still the current one clears the context and
                // reconnects. If a newer call replaced the context, that call reconnects when it
                // ends.
                if (m_currentEnsureVisibleContext.CancellationToken.Equals(ct))
                {
                    m_currentEnsureVisibleContext = EnsureVisibleContext.Empty;
                    Presenter.ConnectItemsSource();
                }
            }
            return index;
        }


        /// <summary>
        /// Checks the items of the browser all.
        /// </summary>
        public override void CheckAll()
        {
            CheckAllItems(true);
        }

        /// <summary>
        /// Clears all data present in the browser.
        /// </summary>
        public override void ClearItems()
        {
            if (m_virtualItems != null)
            {
                // Every item held by the collection is disposed before the collection is cleared.
                foreach (var item in m_virtualItems)
                {
                    item.Dispose();
                }
                m_virtualItems.Clear();
            }
        }

        /// <summary>
        /// Determines whether the specified id exists in the browser data list
        /// </summary>
        /// <param name="id">Id.</param>
        public override bool Contains(Guid id)
        {
            BrowserItem item;
            // Looks only at items the virtual collection holds, not at the full server-side list.
            return m_virtualItems.TryGetValue(id, out item);
        }

        /// <summary>
        /// Fetches all the item id in the current filter settings from the db
        /// </summary>
        public virtual int FetchCount()
        {
            int totalEntity = 0;
            // Without a presenter the count is 0, so the collection shows nothing.
            if (Presenter == null)
            {
                return totalEntity;
            }
            if (Filter != null && Filter.DataSource != null)
            {
                // With an explicit data source, the count is the number of ids whose entity is
                // loaded and passes CanInsertEntity. Ids with no loaded entity are not counted.
                List<Guid> lst = new List<Guid>(Filter.DataSource);
                foreach (var id in lst)
                {
                    IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(id);
                    if (entity != null && CanInsertEntity(entity))
                    {
                        totalEntity++;
                    }
                }
            }
            else
            {
                // Without a data source the count comes from a count-only server query over all
                // EntityTypes. It stays 0 when no type is set, and the elapsed time is written to
                // the console.
                int start = Environment.TickCount;
                try
                {
                    if (EntityTypes.Count > 0)
                    {
                        totalEntity = QueryEntityCount(new EntityTypeCollectionData(EntityTypes));
                    }
                }
                finally
                {
                    int end = Environment.TickCount;
                    Console.WriteLine("FetchCount took {0} ms for {1} entities.", end - start, EntityTypes.Count);
                }

            }
            return totalEntity;
        }

        /// <summary>
        /// Fetches the range of item from the databse
        /// </summary>
        /// <param name="startIndex"> start index</param>
        /// <param name="count"> number of data</param>
        public IList<BrowserItem> FetchRange(int startIndex, int count)
        {
            // Called by the virtual collection for each page. Without a presenter an empty page is
            // returned.
            if (Presenter == null)
            {
                return new List<BrowserItem>();
            }
            IList<BrowserItem> lst = null;
            IEnumerable<Guid> guids;
            if (Filter != null && Filter.DataSource != null)
            {
                // The data source path pages the explicit id list directly. For example,
                // startIndex 200 and count 100 take ids 200 to 299 in list order.
                guids = Filter.DataSource.Skip(startIndex).Take(count).ToList();
            }
            else
            {
                guids = Fetch(startIndex, count);
            }

            // Items are built and OnRefreshed is raised inside Dispatcher.Invoke, which blocks
            // until both have run on the dispatcher thread.
            Action action = () =>
            {
                lst = BuildItems(guids);
                OnRefreshed();
            };
            Dispatcher.Invoke(action);
            return lst;
        }

        /// <summary>
        /// Gets the indexes of an entity in the browser.
        /// </summary>
        /// <param name="id">Id.</param>
        /// <param name="indexes">Indexes.</param>
        public override void IndexesOf(Guid id, out IList<int> indexes)
        {
            // Returns at most one index, since TryGetValue yields at most one item. Items the
            // collection does not hold give an empty list.
            indexes = new List<int>();
            IList<BrowserItem> items;
            if (TryGetValue(id, out items))
            {
                foreach (var item in items)
                {
                    int index = m_virtualItems.IndexOf(item);
                    if (index >= 0)
                    {
                        indexes.Add(index);
                    }
                }
            }
        }

        /// <summary>
        /// Performs a Ensure text search in this TreeView based on the way the tree is structured. Implements <see cref="Lantedor.Synergis.Windows.Controls.ITextSearchProvider"/>
        /// </summary>
        /// <param name="search">The search string.</param>
        /// <returns>The index of the searched item in the TreeView.</returns>
        public int PerformTextSearch(string search)
        {
            // Exact name match limited to one result, with ReturnIndexes so the server returns the
            // entity's position in the list.
            IEntityTypeCollectionData entityTypes = FilterEntityTypes(EntityTypes);
            if (entityTypes.Count > 0)
            {
                EntityPageQuery query = CreatePageQuery();
                ApplyBasicQueryInfo(query, entityTypes);
                query.Name = search;
                query.NameSearchMode = StringSearchMode.Equals;
                query.ReturnIndexes = true;
                query.MaxResultsCount = 1;

                WFEntityQueryResult res = Proxy.EntityManager.ExecuteEntityQuery(query);
                if (res.ReturnedEntitiesWithIndex.Count > 0)
                {
                    foreach (var entityIndex in res.ReturnedEntitiesWithIndex)
                    {
                        // Server positions are 1-based, so position 1 becomes index 0. Only the
                        // first returned entry is used.
                        int index = (int)entityIndex.Value - 1;
                        return index;
                    }
                }
            }
            // Returned when no entity type remains after filtering or nothing matches.
            return -1;
        }

        /// <summary>
        /// Refreshes the browser based on the filter .
        /// </summary>
        /// <returns>A Task object representing the possibly asynchronous operation</returns>
        /// <param name="filter">Filter.</param>
        /// <param name="ct">Ct.</param>
        public override async Task RefreshAsync(EntityBrowserFilter filter, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            // Order matters: Filter and IsFiltered must be set before the recount at the end,
            // because FetchCount and Fetch read Filter.
            OnRefreshing();

            UpdateShowLogicalId();

            Filter = filter;
            IsFiltered = filter != null && filter.IsValid;

            var target = filter?.Selection?.FirstOrDefault();
            // A selected entity takes precedence. The browser scrolls to it, and the data source
            // is only prefetched when there is no valid selection.
            if (target != null && target.EntityGuid != Guid.Empty)
            {
                await EnsureVisibleAsync(target.EntityGuid, Guid.Empty, ct);
            }
            else if (filter != null && filter.DataSource != null)
            {
                await PrefetchEntitiesAsync(filter.DataSource.ToList(), ct);
            }
            ct.ThrowIfCancellationRequested();
            await Task.Factory.FromAsync(m_virtualItems.InvalidateCount(), _ => { });
            ct.ThrowIfCancellationRequested();
            OnRefreshed();
        }

        /// <summary>
        /// Removes an item in the browser.
        /// </summary>
        /// <param name="item">Item.</param>
        public override void RemoveItem(BrowserItem item)
        {
            // The recount is deferred by 500 ms instead of being run at once.
            m_virtualItems.Remove(item);
            m_virtualItems.DeferInvalidateCount(TimeSpan.FromMilliseconds(500));
        }

        /// <summary>
        /// Tries to retrieve an item.
        /// </summary>
        /// <returns><c>true</c>, if get value was found, <c>false</c> otherwise.</returns>
        /// <param name="id">Id.</param>
        /// <param name="item">items.</param>
        public override bool TryGetValue(Guid id, out IList<BrowserItem> items)
        {
            items = null;
            
            BrowserItem item;
            // A disposed view has no collection and reports false with items null.
            if (m_virtualItems != null && m_virtualItems.TryGetValue(id, out item))
            {
                items = new List<BrowserItem> { item };
            }
            return items != null;
        }

        /// <summary>
        /// Dechecks the items of the browser all.
        /// </summary>
        public override void UncheckAll()
        {
            CheckAllItems(false);
        }

        #endregion

        protected virtual void ApplyBasicQueryInfo(EntityPageQuery pageQuery, IEntityTypeCollectionData entityTypes)
        {
            // Copies the requested types into the query. Custom subtypes are only sent when
            // CustomEntity is among them.
            pageQuery.EntityTypes.AddRange(entityTypes);
            if (pageQuery.EntityTypes.Contains(EntityType.CustomEntity))
            {
                pageQuery.CustomTypes.AddRange(entityTypes.CustomTypes);
            }
            // Role entities are split per role kind. Only displayable roles are used, further
            // limited to this browser's configured RoleTypes when any are set. Each kind is added
            // as a Role entry tagged with its external system type byte.
            if (pageQuery.EntityTypes.Contains(EntityType.Role))
            {
                IList<Guid> roles = RolesProvider.DisplayableRoles;
                if (EntityTypes.RoleTypes.Any())
                {
                    roles = EntityTypes.RoleTypes.Intersect(roles).ToList();
                }
                foreach (Guid role in roles)
                {
                    pageQuery.EntityTypes.Add(EntityType.Role, new byte[] { (byte)Define.RoleGuids.GetExternalSystemType(role) });
                }
            }
            // Owner type restrictions apply only when set; otherwise the query keeps its own
            // value.
            if (EntityOwnerTypes != null)
            {
                pageQuery.EntityExternalSystemTypes = EntityOwnerTypes;
            }
        }

        protected virtual Sentinel.Common.DataSet.EntityQuery.EntityPageQuery CreatePageQuery()
        {
            // Base query shared by page, count, index and logical id searches. Offline entities
            // are always excluded, and ApplyQueryStates adds further state rules.
            var query = new Sentinel.Common.DataSet.EntityQuery.EntityPageQuery()
            {
                ValidFlag = ValidFlags.EntityPage | ValidFlags.Hierarchy | ValidFlags.OwnerValidFlags
            };
            query.State.StateMustBeOff(States.IsOffline);

            bool excludedIsTooBig = false;
            List<Guid> originalExcluded = ExcludedEntities != null ? ExcludedEntities.ToList() : new List<Guid>();
            List<Guid> globalExcluded = new List<Guid>();

            // Long exclusion lists are trimmed. If more than 1000 non-system ids are excluded,
            // only the default system guids are sent. For example, 1500 excluded with 20 system
            // ids sends 20, while 1500 with 600 system ids leaves 900 others and sends all 1500.
            // Ids not sent are still made unselectable locally by IsSelectable.
            if (originalExcluded.Count > 1000)
            {
                foreach (var guid in originalExcluded)
                {
                    if (guid.IsDefaultSystemGuid())
                    {
                        globalExcluded.Add(guid);
                    }
                }
                if (originalExcluded.Count - globalExcluded.Count > 1000)
                {
                    excludedIsTooBig = true;
                }
            }
            query.ExcludedGuids = excludedIsTooBig ? globalExcluded : originalExcluded;

            ApplyQueryStates(query);

            return query;
        }

        protected virtual IEnumerable<Guid> Fetch(int startIndex, int count)
        {
            IEntityTypeCollectionData entityTypes = FilterEntityTypes(EntityTypes);
            if (entityTypes.Count == 0)
            {
                return new List<Guid>();
            }

            // When startIndex is not aligned to count, a double-size page is requested so it still
            // covers the window. For example, startIndex 250 and count 100 give pageSize 200 and
            // page 1, which covers positions 200 to 399.
            int pageSize = count;

            if ((startIndex % pageSize) != 0)
            {
                pageSize = count * 2;
            }

            int page = startIndex / pageSize;

            EntityPageQuery query = CreatePageQuery();
            ApplyBasicQueryInfo(query, entityTypes);
            // A text filter matches names starting with the filter text, the same as in
            // QueryEntityCount.
            if (Filter != null && !string.IsNullOrEmpty(Filter.TextFilter))
            {
                query.Name = Filter.TextFilter;
                query.NameSearchMode = StringSearchMode.StartBy;
            }
            // Page numbers sent to the server are 1-based.
            query.Page = page + 1;
            query.PageSize = pageSize;

            OnBeforeQueryLaunched(query);
            List<Guid> res = new List<Guid>();
            WFEntityQueryResult queryResult = Proxy.EntityManager.ExecuteEntityQuery(query);

            res.AddRange(queryResult.Results);

            // Extra results are appended after the server page. These are a system-entity query
            // when the system's own name contains the filter text, and on the first page a logical
            // id search when the filter parses as an integer. This mirrors the extra counts added
            // in QueryEntityCount.
            if (Filter != null && !string.IsNullOrEmpty(Filter.TextFilter))
            {
                string selfName = Proxy.EntityManager.SystemConfiguration.Name;
                string filterText = Filter.TextFilter;
                if (!string.IsNullOrEmpty(filterText) && selfName.ToLower().Contains(filterText.ToLower()))
                {
                    query.Name = TLanguage.GetString(87);
                    query.NameSearchMode = StringSearchMode.DifferentOf;
                    var systemQuery = Proxy.EntityManager.ExecuteEntityQuery(query);
                    res.AddRange(systemQuery.Results);
                }

                if (page == 0 && ShowLogicalId && int.TryParse(Filter.TextFilter, out int logicalId))
                {
                    var searchResults = SearchLogicalIdQueryFetch(logicalId);

                    if (searchResults != null)
                    {
                        res.AddRange(searchResults.Results);
                    }
                }
            }

            if (res.Any())
            {
                // Trims to the requested window. With startIndex 250, page 1 and pageSize 200, the
                // first 50 ids are dropped and the list is then cut to 100, leaving positions 250
                // to 349. With startIndex 150 only 50 ids remain and none are cut from the end.
                int removeFromIndex = Math.Min((startIndex - page * pageSize), (res.Count - 1));
                res.RemoveRange(0, removeFromIndex);
                int removeToIndex = res.Count - count;

                if (removeToIndex > 0)
                {
                    res.RemoveRange(count, removeToIndex);
                }

                // A first flagless query loads every returned id, so GetEntity below can read each
                // entity's type before its detailed flags are chosen.
                EntityGuidQuery guidQuery = new EntityGuidQuery();
                foreach (Guid guid in res)
                {
                    guidQuery.AddQuery(guid, EntityType.Undefined, ValidFlags.None);
                }
                Proxy.EntityManager.ExecuteEntityQuery(guidQuery);
                List<IBOAccessPoint> aps = new List<IBOAccessPoint>();
                guidQuery = new EntityGuidQuery();

                foreach (Guid id in res)
                {
                    var entity = Proxy.EntityManager.GetEntity<IBOEntity>(id);
                    if (entity != null)
                    {
                        var type = entity.Type;
                        var queryFlags = ValidFlags.OwnerValidFlags | ValidFlags.HierarchyValidFlags | ValidFlags.PolicyUserValidFlags;
                        // Flags grow by type: doors and elevators get extended properties, and
                        // access points get zone direction and access rules. Hierarchical types
                        // get a partial policy page section, and others get schedules.
                        if (type == EntityType.Door || type == EntityType.Elevator)
                        {
                            queryFlags |= ValidFlags.ExtendedProperties;
                        }
                        if (type == EntityType.AccessPoint)
                        {
                            queryFlags |= ValidFlags.ZoneDirection | ValidFlags.AccessRules;
                            aps.Add(entity as IBOAccessPoint);
                        }
                        if (Define.GlobalTypes.HierarchichalEntityTypes.Contains(type))
                        {
                            queryFlags |= ValidFlags.PartialPolicyPageSection;
                        }
                        else
                        {
                            queryFlags |= ValidFlags.SchedulesValidFlags;
                        }
                        if (entity.Maintenance?.IsEnabled == true)
                        {
                            queryFlags |= ValidFlags.MaintenanceStatusValidFlags;
                        }
                        // A federated directory area also queues its master role for maintenance
                        // status. A device also queues its physical parent.
                        if (type == EntityType.FederatedArea)
                        {
                            var federatedArea = entity as IBOArea;
                            if (federatedArea != null && federatedArea.IsFederatedDirectory)
                            {
                                guidQuery.AddQuery(federatedArea.Owners.MasterRole, EntityType.Role, ValidFlags.MaintenanceStatusValidFlags);
                            }
                        }
                        if (type == EntityType.Device)
                        {
                            var device = entity as IBODevice;
                            if (device != null)
                            {
                                guidQuery.Add(device.PhysicalParent, EntityType.Undefined, ValidFlags.OwnerValidFlags | ValidFlags.TypeValid | ValidFlags.Identity);
                            }
                        }
                        PrefetchValidFlags = queryFlags;
                        guidQuery.AddQuery(id, type, PrefetchValidFlags);
                    }
                }
                // Parent access point groups of the fetched access points are loaded in two steps.
                // The ids are collected once each and queried without flags, then only those that
                // resolve to an AccessPointGroup are queried again with hierarchy and policy
                // flags.
                Proxy.EntityManager.ExecuteEntityQuery(guidQuery);

                guidQuery = new EntityGuidQuery();
                foreach (IBOAccessPoint ap in aps)
                {
                    Guid guid = ap.GetParentAPG();

                    if (!guidQuery.QueryData.ContainsKey(guid))
                    {
                        guidQuery.AddQuery(guid, EntityType.Undefined, ValidFlags.None);
                    }
                }
                WFEntityQueryResult queryRes = Proxy.EntityManager.ExecuteEntityQuery(guidQuery);
                guidQuery = new EntityGuidQuery();

                ValidFlags apgFlags = ValidFlags.HierarchyValidFlags | ValidFlags.PolicyUserValidFlags | ValidFlags.PolicyPageValid;

                foreach (Guid guid in queryRes.Results)
                {
                    IBOAccessPointGroup apg = Proxy.EntityManager.GetEntity<IBOAccessPointGroup>(guid);
                    if (apg != null && apg.Type == EntityType.AccessPointGroup)
                    {
                        guidQuery.AddQuery(guid, EntityType.AccessPointGroup, apgFlags);
                    }
                }

                Proxy.EntityManager.ExecuteEntityQuery(guidQuery);
            }
            return res;
        }

        /// <summary>
        /// Finds entities by logical id for the first page of a numeric text filter. It returns
        /// null when no entity type remains after filtering.
        /// </summary>
        private WFEntityQueryResult SearchLogicalIdQueryFetch(int logicalId)
        {
            IEntityTypeCollectionData entityTypes = FilterEntityTypes(EntityTypes);
            if (entityTypes.Count == 0)
            {
                return null;
            }

            EntityPageQuery query = CreatePageQuery();
            ApplyBasicQueryInfo(query, entityTypes);
            // The name criterion is cleared so that only the logical id is matched.
            query.Name = null;
            query.LogicalId = logicalId;

            OnBeforeQueryLaunched(query);
            return Proxy.EntityManager.ExecuteEntityQuery(query);
        }

        public override bool IsSelectable(BrowserItem item)
        {
            // Items listed in ExcludedEntities are never selectable, including those
            // CreatePageQuery left out of the server query.
            return (ExcludedEntities == null || !ExcludedEntities.Contains(item.Guid)) && base.IsSelectable(item);
        }

        /// <summary>
        /// Counts a single entity type with no subtype bytes.
        /// </summary>
        protected int QueryEntityCount(EntityType entityType)
        {
            return QueryEntityCount(new EntityTypeCollectionData
                {
                    { entityType, Array.Empty<byte>() }
                });
        }

        /// <summary>
        /// Total shown by the collection: the count-only server result, plus one when the system's
        /// own name contains the text filter and Application is queried, plus any logical id
        /// matches for a numeric filter. It returns 0 without a proxy or when no type remains after
        /// filtering.
        /// </summary>
        protected virtual int QueryEntityCount(IEntityTypeCollectionData entityTypes)
        {
            int totalEntityCount = 0;

            entityTypes = FilterEntityTypes(entityTypes);
            if (entityTypes.Count == 0)
            {
                return totalEntityCount;
            }
            bool hasTextFilter = Filter != null && !string.IsNullOrEmpty(Filter.TextFilter);

            EntityPageQuery query = CreatePageQuery();
            ApplyBasicQueryInfo(query, entityTypes);
            query.CountOnly = true;
            //To improve query performance for count ValidFlag property cannot be on CountOnly query;
            query.ValidFlag = 0;

            if (hasTextFilter)
            {
                query.Name = Filter.TextFilter;
                query.NameSearchMode = StringSearchMode.StartBy;
            }

            OnBeforeQueryLaunched(query);

            if (Proxy != null)
            {
                WFEntityQueryResult queryResult = Proxy.EntityManager.ExecuteEntityQuery(query);
                totalEntityCount += queryResult.ResultCount;

                if (hasTextFilter)
                {
                    var datastoreProxy = Proxy.EntityManager.SystemConfiguration;
                    if (datastoreProxy != null)
                    {
                        string selfName = datastoreProxy.Name;
                        string filterText = Filter.TextFilter;
                        if (!string.IsNullOrEmpty(filterText) && selfName != null && selfName.ToLower().Contains(filterText.ToLower()) && query.EntityTypes.Contains(EntityType.Application))
                        {
                            ++totalEntityCount;
                        }
                    }

                    if (ShowLogicalId && int.TryParse(Filter.TextFilter, out int logicalId))
                    {
                        int matchLogicalId = SearchLogicalIdQueryEntityCount(entityTypes, logicalId);
                        totalEntityCount += matchLogicalId;
                    }
                }
            }
            return totalEntityCount;
        }

        /// <summary>
        /// Count-only version of SearchLogicalIdQueryFetch, with the name cleared so that only the
        /// logical id is matched.
        /// </summary>
        private int SearchLogicalIdQueryEntityCount(IEntityTypeCollectionData entityTypes, int logicalId)
        {
            int totalEntityCount = 0;

            entityTypes = FilterEntityTypes(entityTypes);
            if (entityTypes.Count == 0)
            {
                return totalEntityCount;
            }

            EntityPageQuery query = CreatePageQuery();
            ApplyBasicQueryInfo(query, entityTypes);
            query.CountOnly = true;
            query.ValidFlag = 0;
            query.Name = null;
            query.LogicalId = logicalId;

            OnBeforeQueryLaunched(query);

            if (Proxy != null)
            {
                WFEntityQueryResult queryResult = Proxy.EntityManager.ExecuteEntityQuery(query);
                totalEntityCount = queryResult.ResultCount;
            }

            return totalEntityCount;
        }

        /// <summary>
        /// Ids whose entity is not loaded are skipped. An item is marked checked when the presenter
        /// already lists its id as checked.
        /// </summary>
        private IList<BrowserItem> BuildItems(IEnumerable<Guid> guids)
        {
            List<Guid> lst = new List<Guid>(guids);
            List<BrowserItem> result = new List<BrowserItem>(lst.Count);
            foreach (var id in lst)
            {
                IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(id);
                if (entity != null)
                {
                    BrowserItem item = CreateBrowserItem(entity);
                    if (Presenter.CheckedItems.Contains(id))
                    {
                        item.IsChecked = true;
                    }
                    if (CanAddItem(item))
                    {
                        result.Add(item);
                    }
                    else
                    {
                        // A rejected item is removed from the collection, which also schedules a
                        // deferred recount.
                        RemoveItem(item);
                    }
                }
            }
            return result;
        }

        private void CheckAllItems(bool isChecked)
        {
            // Checking or unchecking only acts when the whole list fits in one page; larger lists
            // are left unchanged.
            if (m_virtualItems.Count <= PageSize)
            {
                // The items are copied first, so the IsChecked setters run over a fixed list
                // rather than while the collection is being enumerated.
                List<BrowserItem> items = new List<BrowserItem>(PageSize);
                foreach (BrowserItem item in m_virtualItems)
                {
                    items.Add(item);
                }
                foreach (BrowserItem item in items)
                {
                    item.IsChecked = isChecked;
                }
            }
        }

        /// <summary>
        /// Uses the item's position in the view when it is already held; otherwise it asks the
        /// server for the entity's position. It returns -1 when neither finds it.
        /// </summary>
        private int GetIndex(Guid id)
        {
            BrowserItem item;
            if (m_virtualItems.TryGetValue(id, out item))
            {
                return m_view.IndexOf(item);
            }
            List<int> indexes = GetIndexes(new List<Guid> { id });
            if (indexes.Count > 0)
            {
                return indexes[0];
            }
            return -1;
        }

        private List<int> GetIndexes(IEnumerable<Guid> lst)
        {
            List<int> indexes = new List<int>();
            var entityTypes = FilterEntityTypes(EntityTypes);
            if (lst != null && entityTypes.Count > 0)
            {
                EntityPageQuery query = CreatePageQuery();
                ApplyBasicQueryInfo(query, entityTypes);
                // The guid list is replaced so the query returns positions for exactly these ids
                // within the current type, state and exclusion settings.
                query.EntityGuids.Clear();
                query.EntityGuids.AddRange(lst);
                query.ValidFlag = 0;
                query.ReturnIndexes = true;

                OnBeforeQueryLaunched(query);
                WFEntityQueryResult res = Proxy.EntityManager.ExecuteEntityQuery(query);
                if (res.ReturnedEntitiesWithIndex.Count > 0)
                {
                    indexes.Capacity = res.ReturnedEntitiesWithIndex.Count;
                    foreach (var entityIndex in res.ReturnedEntitiesWithIndex)
                    {
                        // Converts 1-based server positions to 0-based indexes.
                        indexes.Add((int)entityIndex.Value - 1);
                    }
                }
            }
            return indexes;
        }

        private async Task InsertEntities(IEnumerable<Guid> lst, CancellationToken ct)
        {
            // Only forces a recount of the virtual collection, wrapping its begin-style result
            // with FromAsync.
            await Task.Factory.FromAsync(m_virtualItems.InvalidateCount(), _ => { });
        }

        /// <summary>
        /// Pairs the entity being made visible with the token of the call that requested it.
        /// EnsureVisibleAsync compares tokens so that only the owning call resets it.
        /// </summary>
        private struct EnsureVisibleContext
        {
            public Guid EntityId { get; }
            public CancellationToken CancellationToken { get; }

            public EnsureVisibleContext(Guid entityId, CancellationToken cancellationToken)
            {
                EntityId = entityId;
                CancellationToken = cancellationToken;
            }

            /// <summary>
            /// No-request marker: an empty id with a token that can never be cancelled.
            /// </summary>
            public static readonly EnsureVisibleContext Empty = new EnsureVisibleContext(Guid.Empty, CancellationToken.None);
        }
    }
}
