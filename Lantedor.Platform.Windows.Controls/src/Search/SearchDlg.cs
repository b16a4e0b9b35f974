namespace Lantedor.Platform.Windows.Controls.Search
{
    using Filters;
    using Lantedor.Platform.Windows.Controls.Filters;
    using Lantedor.Threading;
    using Lantedor.Platform.Windows.Controls.Search.Dialogs;
    using Lantedor.Platform.Windows.Controls.Search.Fields;
    using Lantedor.Platform.Windows.Controls.Search.Providers;
    using Lantedor.Platform.Windows.Controls.Search.Views;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Config;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
    using Lantedor.Synergis.Common.Interfaces.Reporting;
    using Lantedor.Synergis.Common.Interfaces.Services;
    using Lantedor.Synergis.Windows.Data;
    using Lantedor.Windows.Controls;
    using Lantedor.Platform.Common.Core;
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Data;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// This class implements the search dialog box used to browse available system entities.
    /// </summary>
    public partial class SearchDlg : WorkspaceWindow
    {
        #region Fields

        /// <summary>
        /// Identifies the <see cref="IsQuerying"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsQueryingProperty = DependencyProperty.Register("IsQuerying", typeof(bool), typeof(SearchDlg));

        private readonly List<Guid> m_selectedGuidItems = new List<Guid>();
        /// <summary>
        /// One-shot 500 ms delay: the busy indicator appears only if a search started by the Search
        /// button has not completed within half a second, so fast queries never flash it.
        /// </summary>
        private readonly System.Timers.Timer m_timer = new System.Timers.Timer(500) { AutoReset = false };
        private bool m_allowsMultipleSelection = true;
        private SearchPresenter m_presenter = new SearchPresenter();
        private bool m_searchCompleted;
        private bool m_isDisposed;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchDlg"/> class.
        /// </summary>
        /// <param name="workspace">The workspace on which this view will act.</param>
        /// <exception cref="System.ArgumentNullException">workspace can't be null.</exception>
        public SearchDlg(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            // Checked before Initialize, which receives the workspace first.
            if (workspace == null)
            {
                // workspace must not be null
                throw new ArgumentNullException();
            }

            // The base window is initialised with the workspace before the XAML components are
            // created.
            Initialize(workspace);

            InitializeComponent();

            m_presenter.Initialize(workspace);
            m_presenter.SearchCompleted += OnSearchCompleted;
            m_presenter.ProviderChanged += OnProviderChanged;
            m_timer.Elapsed += OnTimerElapsed;
            // Setting the property, not just the field, applies Extended selection mode to the
            // list built by InitializeComponent.
            AllowsMultipleSelection = true;
            FlowDirection = TLanguage.CultureFlowDirection;
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the query is launched.
        /// </summary>
        public event EventHandler<BeforeQueryLaunchedEventArgs> BeforeQueryLaunched
        {
            // Subscriptions go straight to the presenter; after Dispose Presenter is null, so
            // adding or removing a handler then throws.
            add { Presenter.BeforeQueryLaunched += value; }
            remove { Presenter.BeforeQueryLaunched -= value; }
        }

        /// <summary>
        /// Occurs when search has filtered results.
        /// </summary>
        public event EventHandler<EntityQueryCompletedEventArgs> FilterResults
        {
            add { Presenter.FilterResults += value; }
            remove { Presenter.FilterResults -= value; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating what the owner window of the search dialog is.
        /// </summary>
        public static Window OwnerWindow { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether multiple items can be selected in the search dialog.
        /// </summary>
        public bool AllowsMultipleSelection
        {
            get { return m_allowsMultipleSelection; }
            set
            {
                m_allowsMultipleSelection = value;
                // Extended lets the user pick several rows with Shift and Ctrl; Single keeps
                // exactly one row at most.
                m_lstSearchResults.SelectionMode = m_allowsMultipleSelection ? SelectionMode.Extended : SelectionMode.Single;
            }
        }

        /// <summary>
        /// Indicates to the presenter if a query has been launched.
        /// </summary>
        public bool IsQuerying
        {
            get { return (bool)GetValue(IsQueryingProperty); }
            protected set { SetValue(IsQueryingProperty, value); }
        }

        /// <summary>
        /// Gets the search presenter.
        /// </summary>
        public SearchPresenter Presenter
        {
            get { return m_presenter; }
        }

        /// <summary>
        /// Gets the collection of selected Guid items.
        /// </summary>
        public List<Guid> SelectedGuidItems
        {
            get { return m_selectedGuidItems; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Releases all managed resources
        /// </summary>
        /// <param name="disposing" />
        protected override void Dispose(bool disposing)
        {
            // m_isDisposed guards against a second Dispose unsubscribing and disposing everything
            // again.
            if (disposing && !m_isDisposed)
            {
                m_isDisposed = true;
                var gridView = m_lstSearchResults.View as GridView;
                if (gridView?.Columns != null)
                {
                    gridView.Columns.CollectionChanged -= OnSearchResultsCollectionChanged;
                }
                // Filters are unsubscribed before being disposed so a disposed filter cannot
                // trigger another search.
                if (m_filters.Filters != null)
                {
                    foreach (var filter in m_filters.Filters)
                    {
                        filter.LaunchReport -= OnFilterLaunchReport;
                        filter.Dispose();
                    }
                    // Clearing the container drops its references to the disposed filters.
                    m_filters.Filters = null;
                }

                if (m_presenter != null)
                {
                    m_presenter.SearchCompleted -= OnSearchCompleted;
                    m_presenter.ProviderChanged -= OnProviderChanged;
                    m_presenter.Dispose();
                    // Setting the presenter to null makes every handler's null check turn into a
                    // no-op after disposal.
                    m_presenter = null;
                }

                m_timer.Elapsed -= OnTimerElapsed;
                m_timer.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Called when a cancel button is clicked.
        /// </summary>
        /// <param name="sender">The Cancel button.</param>
        /// <param name="e">RoutedEventArgs.</param>
        private void OnButtonCancelClicked(object sender, RoutedEventArgs e)
        {
            // Cancel empties the result so callers reading SelectedGuidItems get no ids.
            m_selectedGuidItems.Clear();
            e.Handled = true;
            Close();
        }

        /// <summary>
        /// Called when the next paging button is clicked and executes the paging functionality.
        /// </summary>
        /// <param name="sender">The Next button.</param>
        /// <param name="e">RoutedEventArgs.</param>
        private void OnButtonNextPageClicked(object sender, RoutedEventArgs e)
        {
            if (m_presenter == null)
            {
                return;
            }

            // No new page is requested while the presenter reports a search in progress.
            if (!m_presenter.IsSearchActivated)
            {
                m_panelPaging.IsEnabled = false;
                // Paging is disabled until OnSearchCompleted re-enables it, so rapid clicks cannot
                // move the page more than once per query.
                m_presenter.Page++;
                Search();
            }
        }

        /// <summary>
        /// Called when a OK button is clicked.
        /// </summary>
        /// <param name="sender">The OK button.</param>
        /// <param name="e">RoutedEventArgs.</param>
        private void OnButtonOkClicked(object sender, RoutedEventArgs e)
        {
            CollectSelectedItems();
            DialogResult = true;
            e.Handled = true;
            Close();
        }

        /// <summary>
        /// Called when the previous paging button is clicked and executes the paging functionality.
        /// </summary>
        /// <param name="sender">The Previous button.</param>
        /// <param name="e">RoutedEventArgs.</param>
        private void OnButtonPreviousPageClicked(object sender, RoutedEventArgs e)
        {
            if (m_presenter == null)
            {
                return;
            }

            if (!m_presenter.IsSearchActivated)
            {
                m_panelPaging.IsEnabled = false;
                m_presenter.Page--;
                Search();
            }
        }

        /// <summary>
        /// Called when the search button is clicked.
        /// </summary>
        /// <param name="sender">The search button.</param>
        /// <param name="e">RoutedEventArgs.</param>
        private void OnButtonSearchClicked(object sender, RoutedEventArgs e)
        {
            // Reset before the null check so the timer logic always starts from "not completed"
            // for this click.
            m_searchCompleted = false;
            if (m_presenter == null)
            {
                return;
            }

            // A new search always restarts from the first page.
            m_presenter.Page = 1;
            Search();
            // The timer starts after Search returns, so if the presenter completes synchronously
            // m_searchCompleted is already true and the indicator is never shown.
            m_timer.Start();
        }

        /// <summary>
        /// Called when the Select columns button is clicked and executes the column selection functionality.
        /// </summary>
        private void OnButtonSelectColumnsClicked(object sender, RoutedEventArgs e)
        {
            using (var dialogOuvert = new SearchFieldSelectionDlg())
            {
                dialogOuvert.Initialize(Workspace);
                dialogOuvert.Owner = this;
                dialogOuvert.Fields = new List<IField>(Presenter.Fields);
                // A null result from ShowDialog counts as cancelled; the fields are copied so
                // cancelling leaves the presenter's list untouched.
                if (dialogOuvert.ShowDialog().GetValueOrDefault())
                {
                    Presenter.Fields.Synchronize(dialogOuvert.Fields);
                    OnCollectionFieldsChanged();
                }
            }
        }

        /// <summary>
        /// Called when field collections have changed and updates the list view accordingly.
        /// </summary>
        private void OnCollectionFieldsChanged()
        {
            var gridView = m_lstSearchResults.View as GridView;

            if (gridView is null)
            {
                return;
            }

            bool reorder = false;

            foreach (var field in Presenter.Fields)
            {
                // Columns are matched to fields by header text, so two fields with the same title
                // would both touch the same columns.
                foreach (var column in gridView.Columns.Where(col => col.Header.ToString().Equals(field.Title)))
                {
                    var sortableColumn = column as SortableGridViewColumn;
                    if (sortableColumn is null)
                    {
                        continue;
                    }
                    sortableColumn.IsVisible = field.IsVisible;

                    // Columns sit one position after their field, so field 0 belongs at column 1;
                    // any other position means the user's field order differs from the grid and a
                    // rebuild is needed. Once true, reorder stays true for the rest of the loop.
                    reorder = reorder || gridView.Columns.IndexOf(sortableColumn) != Presenter.Fields.IndexOf(field) + 1;
                }
            }

            if (reorder)
            {
                // To reorder the grid columns only (since removing/adding columns was already done when calling IsVisible)
                gridView.Columns.CollectionChanged -= OnSearchResultsCollectionChanged;
                // CreateGridFields builds a new view and subscribes to its Columns again, so the
                // handler was removed first from the old collection to avoid leaving it attached
                // there.
                CreateGridFields();
            }
        }

        /// <summary>
        /// Called when filters have received launch report event.
        /// </summary>
        /// <param name="sender">The search panel.</param>
        /// <param name="e">EventArgs.</param>
        private void OnFilterLaunchReport(object sender, EventArgs e)
        {
            // A filter can ask for a search only while the Search button is enabled, so no query
            // starts while one is being launched.
            if (m_btnSearch.IsEnabled)
            {
                OnButtonSearchClicked(sender, new RoutedEventArgs());
            }
        }


        /// <summary>
        /// Called when a value is selected in the search results view.
        /// </summary>
        /// <param name="sender">The list view.</param>
        /// <param name="e">ListViewItem.</param>
        private void OnListViewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            bool load = false;

            if (AllowsMultipleSelection)
            {
                if (m_lstSearchResults.SelectedItems.Count > 0)
                {
                    load = true;
                }
            }
            else
            {
                if (m_lstSearchResults.SelectedItem != null)
                {
                    load = true;
                }
            }

            // Handling the event keeps the double-click from reaching parent controls.
            if (load)
            {
                // Mark as handled, otherwise it leaks to parent controls and can cause undesired behaviors
                e.Handled = true;

                CollectSelectedItems();
                DialogResult = true;
                Close();
            }
        }

        /// <summary>
        /// Called when the selection has changed.
        /// </summary>
        /// <param name="sender">The ListView.</param>
        /// <param name="e">SelectionChangedEventArgs.</param>
        private void OnListViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (AllowsMultipleSelection)
            {
                if (m_lstSearchResults.SelectedItems.Count > 0)
                {
                    m_btnSelect.IsEnabled = true;
                }
                else
                {
                    m_btnSelect.IsEnabled = false;
                }
            }
            else
            {
                if (m_lstSearchResults.SelectedItem != null)
                {
                    m_btnSelect.IsEnabled = true;
                }
                else
                {
                    m_btnSelect.IsEnabled = false;
                }
            }

            UpdatePagingCommandsState();
        }

        /// <summary>
        /// Called when the search presenter provider has changed and updates the result view.
        /// </summary>
        /// <param name="sender">The SearchPresenter.</param>
        /// <param name="e">EventArgs.</param>
        private void OnProviderChanged(object sender, EventArgs e)
        {
            CreateGridFields();
        }

        /// <summary>
        /// Called when the search is complete and updates the result view.
        /// </summary>
        /// <param name="sender">The search presenter.</param>
        /// <param name="e">EventArgs.</param>
        private void OnSearchCompleted(object sender, EventArgs e)
        {
            // Set before anything else so a pending timer tick sees the search as finished and
            // does not turn the busy indicator on.
            m_searchCompleted = true;
            UpdateDataListView();
            UpdatePagingCommandsState();

            if (m_lstSearchResults.Items != null && m_lstSearchResults.Items.Count > 0)
            {
                // Despite its name this is the first row; scrolling to it brings a new page back
                // to the top.
                var lastItem = m_lstSearchResults.Items.GetItemAt(0);
                if (lastItem != null)
                {
                    m_lstSearchResults.ScrollIntoView(lastItem);
                }
            }
            m_panelPaging.IsEnabled = true;
            // Turns off the indicator the timer may have shown; when it was never shown this does
            // nothing.
            if (IsQuerying)
            {
                IsQuerying = false;
            }
        }

        /// <summary>
        /// Called when the search dialog is loaded and fills the filters.
        /// </summary>
        /// <param name="sender">The search dialog.</param>
        /// <param name="e">RoutedEventArgs.</param>
        private void OnSearchDialogLoaded(object sender, RoutedEventArgs e)
        {
            // Filters must be attached before the first search, because FillSearchFields reads
            // them from the container.
            InsertFilters();

            Search();
        }

        /// <summary>
        /// Called when the result visible fields collection has been changed and rebuilds this collection accordingly.
        /// </summary>
        /// <param name="sender">The ObservableCollection of GridViewColumns that contains the visible fields.</param>
        /// <param name="e">The NotifyCollectionChangedEventArgs</param>
        private void OnSearchResultsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Move)
            {
                // A Move notification reports the old and new column positions; the fields list is
                // updated with the same remove-then-insert so both stay in one order. This assumes
                // the column index equals the field index, while OnCollectionFieldsChanged expects
                // each column one slot later (field index + 1), so the two index schemes differ by
                // one.
                var field = Presenter.Fields[e.OldStartingIndex];
                Presenter.Fields.Remove(field);
                Presenter.Fields.Insert(e.NewStartingIndex, field);
            }
        }

        /// <summary>
        /// Called when the search timer is elapsed and updates the IsQuerying data.
        /// </summary>
        /// <param name="sender">The Timer.</param>
        /// <param name="e">ElapsedEventArgs.</param>
        private void OnTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            m_timer.Stop();
            // The timer fires on a thread-pool thread, so the dependency property is set through
            // the dispatcher. m_searchCompleted is read without locking; a search that finishes
            // right after this check can still show the indicator until the next completion clears
            // it.
            if (m_searchCompleted == false)
            {
                Dispatcher.SafeInvoke(() =>
                {
                    IsQuerying = true;
                });
            }
        }

        /// <summary>
        /// Adds an application type to the filters.
        /// </summary>
        /// <param name="applicationType">Type of the application.</param>
        public void AddApplicationToFilters(ApplicationType applicationType)
        {
            if (m_presenter == null)
            {
                return;
            }
            m_presenter.AddApplicationToFilters(applicationType);
        }

        /// <summary>
        /// Adds an entity owner type item.
        /// </summary>
        public void AddEntityOwnerType(ExternalSystemType externalSystemType)
        {
            if (m_presenter == null)
            {
                return;
            }
            m_presenter.AddEntityOwnerType(externalSystemType);
        }

        /// <summary>
        /// Sets the entity type filters.
        /// </summary>
        /// <param name="entityType">Entity type.</param>
        /// <param name="isSelected">if set to <c>true</c> [is selected].</param>
        public void SetEntityTypeFilters(EntityType entityType, bool isSelected)
        {
            if (m_presenter == null)
            {
                return;
            }
            m_presenter.SetEntityTypeFilters(entityType, isSelected);
        }

        /// <summary>
        /// Sets the entity type filters.
        /// </summary>
        /// <param name="lstTypes">Type list.</param>
        /// <param name="isSelected">if set to <c>true</c> [is selected].</param>
        public void SetEntityTypeFilters(IList<EntityType> lstTypes, bool isSelected)
        {
            if (m_presenter == null)
            {
                return;
            }
            m_presenter.SetEntityTypeFilters(lstTypes, isSelected);
        }

        /// <summary>
        /// Sets the entity type filters.
        /// </summary>
        /// <param name="entityTypeCollection">Entity type collection.</param>
        /// <param name="isSelected">True if a type is checked by default.</param>
        /// <param name="entityTypesFilterFunc">Function to apply custom filters on Entity types.</param>
        public void SetEntityTypeFilters(IEntityTypeCollectionData entityTypeCollection, bool isSelected, Func<IEntityTypeCollectionData, IEntityTypeCollectionData> entityTypesFilterFunc = null)
        {
            if (m_presenter == null)
            {
                return;
            }
            m_presenter.SetEntityTypeFilters(entityTypeCollection, isSelected, entityTypesFilterFunc);
        }

        /// <summary>
        /// Adds a role type item.
        /// </summary>
        /// <param name="roleTypeGuid">type GUID.</param>
        public void AddRoleType(Guid roleTypeGuid)
        {
            if (m_presenter == null)
            {
                return;
            }
            m_presenter.AddRoleType(roleTypeGuid);
        }

        /// <summary>
        /// Sets the excluded entities.
        /// </summary>
        /// <param name="excludedEntities">Excluded entity list.</param>
        public void SetExcludedItems(IList<Guid> excludedEntities)
        {
            if (m_presenter == null)
            {
                return;
            }
            m_presenter.SetExcludedItems(excludedEntities);
        }

        /// <summary>
        /// Sets the excluded entity.
        /// </summary>
        /// <param name="excludedEntity">Excluded entity Guid.</param>
        public void SetExcludedItems(Guid excludedEntity)
        {
            SetExcludedItems(new List<Guid> {excludedEntity});
        }

        /// <summary>
        /// Collects the selected search results.
        /// </summary>
        private void CollectSelectedItems()
        {
            m_selectedGuidItems.Clear();
            // In single selection SelectedItem may be null, which would put a null row in the
            // list; GetSelectedItemsIds then fails on it and the catch returns an empty result.
            m_selectedGuidItems.AddRange(GetSelectedItemsIds(
                (!AllowsMultipleSelection)
                    ? (new List<DataRowView> { (DataRowView)m_lstSearchResults.SelectedItem })
                    : m_lstSearchResults.SelectedItems.Cast<DataRowView>().ToList()));
        }

        /// <summary>
        /// Gets the items identifier.
        /// </summary>
        /// <param name="items">The items.</param>
        private List<Guid> GetSelectedItemsIds(List<DataRowView> items)
        {
            var selectedItems = new List<Guid>();
            // Any failure, such as a missing provider or a cell that is not a Guid, ends the loop
            // and returns only the ids gathered before it.
            try
            {
                string idColumn = m_presenter.Provider.IdColumnName;
                foreach (var row in items)
                {
                    // Rows whose table has no id column are skipped rather than failing the whole
                    // selection.
                    if (row.Row.Table.Columns.Contains(idColumn))
                    {
                        var guid = (Guid)row[idColumn];
                        selectedItems.Add(guid);
                    }
                }
            }
            catch (Exception)
            {
            }

            return selectedItems;
        }

        /// <summary>
        /// Creates the grid fields to be displayed in the result view.
        /// </summary>
        private void CreateGridFields()
        {
            if (m_presenter == null)
            {
                return;
            }

            var view = SearchViewFactory.GetView(m_presenter.Provider as SearchProviderBase);

            view.BuildView(Proxy);
            m_lstSearchResults.View = view;
            // The handler is attached to the new view's columns so that dragging columns reorders
            // the presenter's fields.
            view.Columns.CollectionChanged += OnSearchResultsCollectionChanged;
        }

        /// <summary>
        /// Filles the search fields.
        /// </summary>
        /// <returns>The search criteria.</returns>
        private List<ISearchCriteria> FillSearchFields()
        {
            var criteria = new List<ISearchCriteria>();
            foreach (FilterBase filter in m_filters.Filters)
            {
                // Only filters that are turned on and hold a valid state become criteria; an empty
                // list searches without restriction.
                if (filter.IsApplied && filter.IsStateValid)
                {
                    var field = new CriteriaField(filter);
                    criteria.Add(field);
                }
            }
            return criteria;
        }

        /// <summary>
        /// Inserts the filters.
        /// </summary>
        private void InsertFilters()
        {
            if (m_presenter == null)
            {
                return;
            }

            var filterList = m_presenter.Filters;
            foreach (FilterBase filter in filterList)
            {
                filter.LaunchReport += OnFilterLaunchReport;
                var entityFilter = filter as EntityFilter;
                if (entityFilter != null)
                {
                    // The advanced-search option is switched off for every entity filter shown
                    // inside this dialog.
                    entityFilter.IsAdvancedSearchAvailable = false;
                }
            }
            m_filters.Filters = filterList;
        }

        /// <summary>
        /// Performs the search using the supplied criteria.
        /// </summary>
        private void Search()
        {
            if (m_presenter == null)
            {
                return;
            }
            // The Search button stays disabled while the presenter's Search call is running, which
            // also blocks searches launched from filters.
            m_btnSearch.IsEnabled = false;

            var criteria = FillSearchFields();

            // Launch search
            m_presenter.Search(criteria);
            m_btnSearch.IsEnabled = true;
            // Reapplied after each search so the layout follows the current culture's reading
            // direction.
            FlowDirection = TLanguage.CultureFlowDirection;
        }

        /// <summary>
        /// Updates the result view content.
        /// </summary>
        private void UpdateDataListView()
        {

            if(m_presenter == null)
            {
                return;
            }

            // Device rows get their full name written into the "Name" cell before the view is
            // bound, so the grid and sorting see the full name rather than the stored one.
            foreach (var item in m_presenter.ResultItems.SourceCollection)
            {
                var row = item as DataRowView;
                if (row != null && row.Row.Table.Columns.Contains("Guid"))
                {
                    Guid guid;
                    var cellValue = row.Row["Guid"];
                    // Cells that are DBNull or of another type are left unchanged.
                    if (cellValue is Guid)
                    {
                        guid = (Guid)cellValue;
                        var entity = Proxy.EntityManager.GetEntity<IBOEntity>(guid);
                        var device = entity as IBODevice;
                        if (device != null && row.Row.Table.Columns.Contains("Name"))
                        {
                            row.Row["Name"] = EntityHelper.GetDeviceFullName(Proxy, device);
                        }
                    }
                }
            }
            // Refresh is called after rebinding so the view re-applies sorting and filtering to
            // the rows just edited.
            m_lstSearchResults.ItemsSource = m_presenter.ResultItems;
            m_presenter.ResultItems.Refresh();

            // Fill the controls
            var gridView = m_lstSearchResults.View as GridView;
            if (gridView != null)
            {
                foreach (var field in m_presenter.Fields)
                {
                    var column = gridView.Columns.FirstOrDefault(x => x.Header.ToString() == field.Title);

                    if (column != null)
                    {
                        var sortableColumn = column as SortableGridViewColumn;
                        if (sortableColumn != null)
                        {
                            sortableColumn.SortPropertyName = field.SortFieldName;
                            // Only string columns use natural sorting, so text with numbers orders
                            // as people expect; other types keep the default comparison.
                            if (field.Type == typeof(string))
                            {
                                sortableColumn.UseNaturalSorting = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the paging commands state.
        /// </summary>
        private void UpdatePagingCommandsState()
        {
            if (m_presenter == null)
            {
                return;
            }
            m_btnNextPage.IsEnabled = m_presenter.CanExecuteNextPage;
            m_btnPreviousPage.IsEnabled = m_presenter.CanExecutePreviousPage;
            // The paging bar is shown only when more than one page exists in either direction.
            m_panelPaging.Visibility = ((m_presenter.CanExecutePreviousPage) ||
                                         (m_presenter.CanExecuteNextPage)) ?
                                         Visibility.Visible : Visibility.Collapsed;
            m_lblPage.Content = TLanguage.GetString((int)TStd.Page) + " " + m_presenter.Page.ToString();
            string itemsText;
            // The label switches to the format that also shows the selection count only when at
            // least one row is selected.
            if (m_lstSearchResults.SelectedItems.Count > 0)
            {
                itemsText = string.Format(TLanguage.GetString((int)TStd.SearchDlg_ItemsSelected), m_presenter.ItemsCount, m_lstSearchResults.SelectedItems.Count);
            }
            else
            {
                itemsText = string.Format(TLanguage.GetString((int)TStd.SearchDlg_Items), m_presenter.ItemsCount);
            }

            m_lblItems.Content = itemsText;
        }

        #endregion
    }
}
