using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Platform.Windows.Controls.Search.Filters;
using Lantedor.Platform.Windows.Controls.Search.Providers;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.DSProxy.BO;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls.Search
{
    /// <summary>
    /// Base class for a Search presenter. This class allows managing extra meta-data related to the search (hold the list of Application types that are required
    /// to apply search filters, the Search page size, the Pagination...)
    /// </summary>
    public class SearchPresenter : DependencyObject, IDisposable
    {
        /// <summary>
        /// Application types are kept without duplicates by AddApplicationToFilters and are passed
        /// to the search service when the provider is created lazily.
        /// </summary>
        private readonly List<ApplicationType> m_colAvailableApplicationTypes = new List<ApplicationType>();
        private readonly List<ExternalSystemType> m_entityOwnerTypes = new List<ExternalSystemType>();
        private readonly List<Guid> m_excludedEntities = new List<Guid>();
        private readonly System.Windows.Threading.Dispatcher m_currentDispatcher;
        /// <summary>
        /// This list is cleared and refilled on every completed search, so it only ever holds the
        /// current page's ids that passed the availability check.
        /// </summary>
        private readonly IList<Guid> m_results = new List<Guid>();
        private int m_itemsCount;
        private SearchProviderBase m_provider;
        private SearchFilterBase m_searchFilter;
        private bool m_searchPresenterActivated;
        /// <summary>
        /// Created lazily from the current user's search options the first time PageSize,
        /// SearchMode or OverridePageSize needs it, and then cached for the presenter's lifetime.
        /// </summary>
        private SearchParameters m_searchParameters;
        /// <summary>
        ///   <para>Initializes a new instance of the <see cref="SearchPresenter" /> class.</para>
        /// </summary>
        public SearchPresenter()
        {
            EntityTypeMask = new EntityTypeCollectionData();
            Page = 1;
            CanExecutePreviousPage = false;
            CanExecuteNextPage = false;
            m_currentDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// Gets the list of application type flags used to retrieved entities having extensions.
        /// </summary>
        /// <value>
        /// The list of application type flags.
        /// </value>
        public List<ApplicationType> AvailableApplicationTypes => m_colAvailableApplicationTypes;

        /// <summary>
        /// Gets a value indicating whether this instance can execute next page.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance can execute next page; otherwise, <c>false</c>.
        /// </value>
        public bool CanExecuteNextPage { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance can execute previous page.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance can execute previous page; otherwise, <c>false</c>.
        /// </value>
        public bool CanExecutePreviousPage { get; private set; }

        /// <summary>
        /// Gets or sets the type of the entity.
        /// </summary>
        /// <value>The type of the entity.</value>
        public IEntityTypeCollectionData EntityTypeMask { get; set; }

        /// <summary>
        /// Gets the list of external system type.
        /// </summary>
        public List<ExternalSystemType> EntityOwnerTypes => m_entityOwnerTypes;

        /// <summary>
        ///   <para>Get the type of the entity</para>
        /// </summary>
        public ICollection<EntityType> EntityTypes => EntityTypeMask;

        /// <summary>
        ///   <para>Gets the items excluded from the search</para>
        /// </summary>
        public List<Guid> ExcludedItems => m_excludedEntities;

        /// <summary>
        /// Retrieve the search field
        /// </summary>
        public IFieldCollection Fields => Provider.Fields;

        /// <summary>
        /// Gets the filters.
        /// </summary>
        /// <value>The filters.</value>
        public List<FilterBase> Filters
        {
            get
            {
                // The filter is taken from the provider once and synced with the current entity
                // type mask. Later mask changes are not pushed to a filter that already exists.
                if (m_searchFilter == null)
                {
                    m_searchFilter = Provider.SearchFilter as SearchFilterBase;
                    if (m_searchFilter != null)
                    {
                        m_searchFilter.EntityTypes.Clear();
                        m_searchFilter.EntityTypes.AddRange(EntityTypeMask);
                    }
                }

                // If the provider's filter is not a SearchFilterBase, m_searchFilter stays null
                // and this line throws.
                return m_searchFilter.Filters;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is search activated.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is search activated; otherwise, <c>false</c>.
        /// </value>
        public bool IsSearchActivated => m_searchPresenterActivated;

        /// <summary>
        /// Gets the items count.
        /// </summary>
        /// <value>The items count.</value>
        public int ItemsCount => m_itemsCount;

        private int PageSize
        {
            get
            {
                if (m_searchParameters == null)
                {
                    // Reading PageSize before Initialize has set Proxy passes null to
                    // RetrieveSearchParameters.
                    m_searchParameters = RetrieveSearchParameters(Proxy);
                }

                return m_searchParameters.PageSize;
            }
        }

        private StringSearchMode SearchMode
        {
            get
            {
                if (m_searchParameters == null)
                {
                    m_searchParameters = RetrieveSearchParameters(Proxy);
                }

                return m_searchParameters.SearchMode;
            }
        }

        /// <summary>
        /// Gets or sets the current page being shown.
        /// </summary>
        /// <value>The page.</value>
        public int Page { get; set; }

        /// <summary>
        /// Gets or sets the search provider.
        /// </summary>
        /// <value>The provider.</value>
        public IEntitySearchProvider Provider
        {
            get
            {
                // The provider is built on first access, and only once a workspace is set. Before
                // Initialize this returns null, or whatever was assigned through the setter.
                if (m_provider == null && Workspace != null)
                {
                    var searchService = ((Lantedor.Workspace.IWorkspace)Workspace).Services.Get<ISearchService>();
                    if (searchService != null)
                    {
                        m_provider =
                            searchService.CreateEntitySearchProvider(new EntityTypeCollectionData(EntityTypes),
                                                                     AvailableApplicationTypes,
                                                                     EntityTypeMask.RoleTypes.ToList(),
                                                                     EntityOwnerTypes) as SearchProviderBase;
                    }

                    if (m_provider != null)
                    {
                        // The provider's entity types are replaced with the mask so both start
                        // from the same set. Role subtypes are synced again on each search in
                        // InitializeProviderParameters.
                        m_provider.EntityTypes.Clear();
                        m_provider.EntityTypes.AddRange(EntityTypeMask);
                        OnProviderChanged();
                    }
                }

                return m_provider;
            }
            set
            {
                if (m_provider != value)
                {
                    // Anything that is not a SearchProviderBase is stored as null, which makes the
                    // getter try to create a provider again from the workspace.
                    m_provider = value as SearchProviderBase;
                    OnProviderChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the proxy.
        /// </summary>
        /// <value>The proxy.</value>
        public IDatastoreProxy Proxy { get; private set; }

        /// <summary>
        /// Gets or sets the result items. These should be added to <see cref="IResultView" /> component.
        /// </summary>
        /// <value>The result items.</value>
        public System.ComponentModel.ICollectionView ResultItems
        {
            get
            {
                if (m_provider == null)
                {
                    return null;
                }

                // When more than a page came back, the provider's extra row is hidden by showing
                // the trimmed view. For example, with PageSize 50 and 51 results, only 50 rows
                // appear.
                return CanExecuteNextPage ? m_provider.GetResultsViewTrimmedToPageSize() : m_provider.ResultsView;
            }
        }

        /// <summary>
        /// Gets the workspace.
        /// </summary>
        /// <value>The workspace.</value>
        public Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace { get; private set; }

        public event EventHandler<BeforeQueryLaunchedEventArgs> BeforeQueryLaunched;

        /// <summary>
        /// Occurs when [provider changed].
        /// </summary>
        public event EventHandler ProviderChanged;

        /// <summary>
        /// Occurs when [search completed].
        /// </summary>
        public event EventHandler SearchCompleted;

        public event EventHandler<EntityQueryCompletedEventArgs> FilterResults;

        /// <summary>
        /// Perform all disposal task
        /// </summary>
        public void Dispose()
        {
            // Reading Provider here can create a provider during disposal if none exists yet and a
            // workspace is set.
            if (Provider != null && Provider.AlreadySubscribeToSearchCompleted)
            {
                Provider.SearchCompleted -= OnSearchCompleted;
            }

            if (m_searchFilter != null)
            {
                m_searchFilter.Dispose();
                m_searchFilter = null;
            }
        }

        /// <summary>
        /// Called when the provider property of a presenter changed.
        /// </summary>
        protected static void OnPropertyProviderChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            SearchPresenter presenter = (sender as SearchPresenter);
            if (presenter != null)
                presenter.OnProviderChanged();
        }

	    /// <summary>
        /// Called when [provider changed].
        /// </summary>
	    protected void OnProviderChanged()
	    {
            if(Provider != null && ProviderChanged != null)
            {
                ProviderChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when [search completed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.EntityQueryCompletedEventArgs"/> instance containing the event data.</param>
        private async void OnSearchCompleted(object sender, EntityQueryCompletedEventArgs e)
        {
            // Completions that arrive while no search is pending are ignored. The flag is cleared
            // only at the end, so a second Search call cannot start until this handler finishes.
            if (m_searchPresenterActivated)
            {
                if (e?.Result != null && e.Result.Count > 0)
                {
                    var taskWorkerThread = new TaskWorkerThread();
                    // Entities are prefetched on a worker thread, so the AddResults lookups below
                    // find them without blocking the UI.
                    await taskWorkerThread.ExecuteAsync(() => { Provider.PrefetchEntities(e.Result); });
                }

                if (FilterResults != null)
                {
                    FilterResults(this, e);
                }

                // This must run before AddResults, because AddResults relies on CanExecuteNextPage
                // to decide whether to drop the extra row past PageSize.
                RefreshCanExecuteCommands(e);

                AddResults(e);
                m_itemsCount = m_results.Count;
                // SearchCompleted is raised on the dispatcher captured at construction, so
                // handlers run on the thread that created the presenter.
                await m_currentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                                      new Action(() =>
                                                      {
                                                          if (SearchCompleted != null)
                                                          {
                                                              SearchCompleted(this, EventArgs.Empty);
                                                          }
                                                      }));

                // The flag is reset only after subscribers have been notified, so a new search
                // started from a SearchCompleted handler is ignored.
                m_searchPresenterActivated = false;
            }
        }

        /// <summary>
        ///   <para>Add the existing filters related to the application</para>
        /// </summary>
        public void AddApplicationToFilters(ApplicationType applicationType)
        {
            if (!m_colAvailableApplicationTypes.Contains(applicationType))
            {
                m_colAvailableApplicationTypes.Add(applicationType);
            }
        }

        /// <summary>
        /// Adds the entity type to the list of types to query
        /// </summary>
        /// <param name="entityType">Type of the entity.</param>
        /// <param name="bSelected"><c>True</c> if the entity type must be selected, <c>False</c> otherwise.</param>
        public void SetEntityTypeFilters(EntityType entityType, bool bSelected)
        {
            //test if the entity is already in the list
            if (EntityTypeMask.Contains(entityType))
            {
                // A type that is already present is removed when deselected, otherwise it is left
                // as it is.
                if (!bSelected)
                {
                    EntityTypes.Remove(entityType);
                }
                return;
            }

            //test if it is a real selection and if the entity has the right to be accessed
            if (bSelected && Proxy.SecurityManager.IsEntityTypeDisplayed(entityType)
                && FeatureAvailabilityManager.Instance.IsAvailable(entityType))
            {
                // A type is added only if it passes three checks: the security manager shows it,
                // the feature is available, and its definition is marked displayed.
                var entityTypeDefinition = GlobalTypes.GetEntityDefinition(entityType);
                if (entityTypeDefinition.IsDisplayed)
                {
                    ((IEntityTypeCollection)EntityTypeMask).Add(entityType);
                }
            }
        }

        /// <summary>
        ///   <para>Set the entity type filters</para>
        /// </summary>
        public void SetEntityTypeFilters(IEntityTypeCollectionData entityTypeCollectionData,
                                         bool isSelected,
                                         Func<IEntityTypeCollectionData, IEntityTypeCollectionData> entityTypesFilterFunc = null)
        {
            // This replaces the whole mask rather than merging into it. The isSelected argument is
            // not used.
            EntityTypeMask = entityTypesFilterFunc != null
                ? entityTypesFilterFunc(entityTypeCollectionData)
                : EntityBrowserProvider.FilterEntityTypes(Proxy, entityTypeCollectionData);
        }

        /// <summary>
        /// Adds the specified external system type to the list.
        /// </summary>
        public void AddEntityOwnerType(ExternalSystemType externalSystemType)
        {
            if (!m_entityOwnerTypes.Contains(externalSystemType))
            {
                m_entityOwnerTypes.Add(externalSystemType);
            }
        }

        /// <summary>
        /// Set the entity type filters
        /// </summary>
        /// <remarks>This method is needed for compatibility with the DatastoreProxy.IBOEntityTypeCollectionData call in the Initialize( argument )</remarks>
        public void SetEntityTypeFilters(IList<EntityType> lstTypes, bool isSelected)
        {
            this.SetEntityTypeFilters(new EntityTypeCollectionData(lstTypes), isSelected);
        }

        /// <summary>Add a role subtype to the query.</summary>
        public void AddRoleType(Guid roleType)
        {
            var entityType = EntityTypeMask;
            // The Role subtype is added only when it is not already present, so repeated calls do
            // not create duplicates.
            if (!entityType.Contains(EntityType.Role, roleType))
            {
                entityType.AddRoleSubType(roleType);
            }
        }

        /// <summary>Overrides the PageSize of the user with our value.</summary>
        public void OverridePageSize(int pageSize)
        {
            if (m_searchParameters == null)
            {
                m_searchParameters = RetrieveSearchParameters(Proxy);
            }

            // The user's preferences are loaded first so that SearchMode still comes from them and
            // only PageSize is overridden.
            m_searchParameters.PageSize = pageSize;
        }

        /// <summary>
        ///   <para>
        ///     Initializes the <see cref="SearchPresenter" /> class with the given workspace and its proxy.
        ///   </para>
        /// </summary>
        public void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            if (workspace == null)
            {
                throw new ArgumentNullException();
            }

            Workspace = workspace;
            Proxy = workspace.Proxy;
        }

        /// <summary>
        ///   <para>Query for the entities containing the given name.</para>
        /// </summary>
        public void Search(List<ISearchCriteria> searchFields)
        {
            if (!m_searchPresenterActivated)
            {
                m_searchPresenterActivated = true;
                // An empty mask skips the query and goes straight to completion with null. That
                // clears the results and disables both paging commands.
                if (EntityTypeMask != null && EntityTypeMask.Count > 0)
                {
                    // Reset runs before parameters are set so that search fields and excluded ids
                    // from the previous query do not carry over.
                    Provider.ResetQuery();
                    InitializeProviderParameters(searchFields);
                    bool mustLimitExcludedGuids = false;
                    List<Guid> maxAllowedExcludedGuids = new List<Guid>();
                    // Past 1000 exclusions, if more than 1000 of them are not default system ids,
                    // only the default system ids are excluded.
                    const int c_hugeResult = 1000;
                    if (m_excludedEntities.Count > c_hugeResult)
                    {
                        foreach (Guid guid in m_excludedEntities)
                        {
                            if (Guids.IsDefaultSystemGuid(guid))
                            {
                                maxAllowedExcludedGuids.Add(guid);
                            }
                        }
                        // Example: 1500 exclusions with 10 system ids leaves 1490 non-system ids,
                        // which is more than 1000, so only those 10 system ids are sent.
                        if (m_excludedEntities.Count - maxAllowedExcludedGuids.Count > c_hugeResult)
                        {
                            mustLimitExcludedGuids = true;
                        }
                    }
                    if (Provider.Query is EntityPageQuery query)
                        query.ExcludedGuids.AddRange(mustLimitExcludedGuids ? maxAllowedExcludedGuids : m_excludedEntities);
                    // Subscribers may still change the query here, because it has been filled but
                    // not yet launched.
                    HandleBeforeQueryLaunched();
                    Provider.LaunchQuery();
                }
                else
                {
                    OnSearchCompleted(this, null);
                }
            }
        }

        /// <summary>
        /// Sets the exclusion list. Entities contained in this list will not be shown.
        /// </summary>
        public void SetExcludedItems(IList<Guid> excludedEntities)
        {
            m_excludedEntities.Clear();
            // The ids are copied into the presenter's own list, so later changes to the caller's
            // list have no effect. Passing null throws.
            foreach (Guid e in excludedEntities)
            {
                m_excludedEntities.Add(e);
            }
        }

        private static SearchParameters RetrieveSearchParameters(IDatastoreProxy proxy)
        {
            var retrievedSearchParameters = new SearchParameters();

            var userTbo = proxy.EntityManager.CurrentUser as TBOUser;
            // If the current user is not a TBOUser, the SearchParameters defaults are used as they
            // stand.
            if (userTbo != null)
            {
                var preference = userTbo.SearchOptions;

                retrievedSearchParameters.SearchMode = preference.SearchMode;
                retrievedSearchParameters.PageSize = preference.PageSize;
            }

            return retrievedSearchParameters;
        }

        private void AddResults(EntityQueryCompletedEventArgs e)
        {
            m_results.Clear();

            if (e?.Result == null || e.Result.Count == 0)
            {
                return;
            }

            if (CanExecuteNextPage)
            {
                List<int> indicesToRemove = new List<int>();
                // Indices are collected from the end backwards, so each RemoveAt leaves the
                // indices still to be removed unchanged. Example: with PageSize 50 and 51 results,
                // only index 50 is removed.
                for (int i = e.Result.Count - 1; i >= PageSize; --i)
                {
                    indicesToRemove.Add(i);
                }

                foreach (int index in indicesToRemove)
                {
                    // This changes the event's Result list itself, so later readers of the same
                    // event args see the trimmed list.
                    e.Result.RemoveAt(index);
                }
            }

            foreach (Guid result in e.Result)
            {
                IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(result);
                // Ids whose entity cannot be loaded or whose feature is unavailable are left out,
                // so ItemsCount can be smaller than the page size.
                if (entity != null && FeatureAvailabilityManager.Instance.IsAvailable(entity.Type))
                    m_results.Add(result);
            }
        }

        private void HandleBeforeQueryLaunched()
        {
            if (BeforeQueryLaunched != null)
            {
                BeforeQueryLaunched(this, new BeforeQueryLaunchedEventArgs(Provider.Query as EntityPageQuery));
            }
        }

        private void InitializeProviderParameters(List<ISearchCriteria> searchFields)
        {
            Provider.Page = Page;
            // Reading PageSize here can load the user's search parameters on first use.
            Provider.PageSize = PageSize;
            Provider.SearchMode = SearchMode;
            Provider.ClearSearchFields();
            Provider.AddSearchFields(searchFields);
            Provider.EntityTypes.ClearRoleTypes();
            Provider.EntityTypes.AddRoleSubType(EntityTypeMask.RoleTypes);
            Provider.EntityOwnerTypes = EntityOwnerTypes;
            Provider.FillQuery();
            // Subscription happens on each search, but the provider's
            // AlreadySubscribeToSearchCompleted flag keeps the handler from being attached more
            // than once.
            SubscribeToSearchCompleted();
        }

        private void RefreshCanExecuteCommands(EntityQueryCompletedEventArgs e)
        {
            var canExecutePrevious = false;
            var canExecuteNext = false;
            if (e?.Result != null)
            {
                canExecutePrevious = Page > 1;
                // The provider is expected to return more than a page when another page exists.
                // One extra row signals a next page, and AddResults then trims that row.
                canExecuteNext = e.Result.Count > PageSize;
            }

            CanExecutePreviousPage = canExecutePrevious;
            CanExecuteNextPage = canExecuteNext;
        }

        private void SubscribeToSearchCompleted()
        {
            if (!Provider.AlreadySubscribeToSearchCompleted)
            {
                Provider.SearchCompleted += OnSearchCompleted;
            }
        }
    }
}
