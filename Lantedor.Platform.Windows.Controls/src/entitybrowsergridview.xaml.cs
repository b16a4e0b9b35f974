using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config;
using Lantedor.Threading.Tasks;
using Lantedor.Windows.Controls;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Binding = System.Windows.Data.Binding;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Interaction logic for EntityBrowserGridView.xaml
    /// </summary>
    public partial class EntityBrowserGridView
    {
        #region Properties

        #region CanSelect

        /// <summary>
        /// The can select property.
        /// </summary>
        public static readonly DependencyProperty CanSelectProperty = DependencyProperty.Register(
            "CanSelect", typeof(bool), typeof(EntityBrowserGridView), new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets a value indicating whether the user can select an entity.
        /// </summary>
        /// <value>
        /// <c>true</c> if user can select entity; otherwise, <c>false</c>.
        /// </value>
        public bool CanSelect
        {
            get { return (bool)GetValue(CanSelectProperty); }
            set { SetValue(CanSelectProperty, value); }
        }

        #endregion


        #region Columns

        private List<GridViewColumn> m_columns = new List<GridViewColumn>();

        /// <summary>
        /// Gets the list of columns.
        /// </summary>
        /// <value>The columns.</value>
        public List<GridViewColumn> Columns
        {
            get { return m_columns; }
        }
        #endregion

        #region EntityColumnName
        /// <summary>
        /// The entity column name property.
        /// </summary>
        public static readonly DependencyProperty EntityColumnNameProperty = DependencyProperty.Register(
            "EntityColumnName", typeof(string), typeof(EntityBrowserGridView), new UIPropertyMetadata(TLanguage.GetString(712)));

        /// <summary>
        /// Gets or sets the name of the entity column.
        /// </summary>
        /// <value>The name of the entity column.</value>
        public string EntityColumnName
        {
            get { return (string)GetValue(EntityColumnNameProperty); }
            set { SetValue(EntityColumnNameProperty, value); }
        }
        #endregion

        #region EntityColumnWidth
        /// <summary>
        /// The entity column width property.
        /// </summary>
        public static readonly DependencyProperty EntityColumnWidthProperty = DependencyProperty.Register(
            "EntityColumnWidth", typeof(double), typeof(EntityBrowserGridView), new PropertyMetadata(200.0));

        /// <summary>
        /// Gets or sets the width of the entity column.
        /// </summary>
        /// <value>The width of the entity column.</value>
        public double EntityColumnWidth
        {
            get { return (double)GetValue(EntityColumnWidthProperty); }
            set { SetValue(EntityColumnWidthProperty, value); }
        }
        #endregion


        #region EntityTypes

        /// <summary>
        /// Gets the entity types.
        /// </summary>
        public IEntityTypeCollection EntityTypes
        {
            get { return m_presenter.EntityTypes; }
        }
        #endregion

        #region IsSearchApplied

        /// <summary>
        /// The is search applied property.
        /// </summary>
        public static readonly DependencyProperty IsSearchAppliedProperty = DependencyProperty.Register(
            "IsSearchApplied", typeof(bool), typeof(EntityBrowserGridView), new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets a value indicating whether this instance is filter applied.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is filter applied; otherwise, <c>false</c>.
        /// </value>
        public bool IsSearchApplied
        {
            get { return (bool)GetValue(IsSearchAppliedProperty); }
            set { SetValue(IsSearchAppliedProperty, value); }
        }
        #endregion

        #region SelectedEntities

        /// <summary>
        /// Gets the selected entities.
        /// </summary>
        public override IList<BrowserItem> SelectedEntityItems
        {
            get
            {
                var selectedEntities = new List<BrowserItem>();
                foreach (var selectedEntity in m_listView.SelectedItems)
                {
                    selectedEntities.Add((BrowserItem)selectedEntity);
                }

                return selectedEntities;
            }
        }

        #endregion

        #region SelectionMode
        /// <summary>
        /// The selection mode property.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register(
            "SelectionMode", typeof(SelectionMode), typeof(EntityBrowserGridView), new PropertyMetadata(SelectionMode.Single));

        /// <summary>
        /// Gets or sets the selection mode.
        /// </summary>
        public SelectionMode SelectionMode
        {
            get { return (SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }
        #endregion


        #region ViewType
        /// <summary>
        /// Gets the viewtype of the EntityBrowserGridView.
        /// </summary>
        public override Type ViewType
        {
            get { return m_presenter.ViewType; }
            set { m_presenter.ViewType = value; }
        }
        #endregion

        #endregion

        #region Events

        /// <summary>
        /// Occurs when a BrowserItem has been double clicked.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances")]
        public event EventHandler<EntityBrowser.ItemDoubleClickEventArgs> ItemDoubleClicked;

        #region SelectionChanged
        /// <summary>
        /// Occurs when the selection changes.
        /// </summary>
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        #endregion

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="EntityBrowserGridView"/> class.
        /// </summary>
        public EntityBrowserGridView()
        {
            this.InitializeComponent();
            RegisterName("ctl", this);

            // The list's items come one-way from the presenter's Items property, so the view never
            // writes back to it.
            var binding = new Binding { Source = m_presenter, Path = new PropertyPath(EntityBrowserPresenter.ItemsProperty.Name), Mode = System.Windows.Data.BindingMode.OneWay };
            m_listView.SetBinding(ItemsControl.ItemsSourceProperty, binding);
        }
        #endregion

        #region Overridden Methods

        /// <summary>
        /// Releases the resources used by the control.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release managed resources.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first, then the presenter. The presenter field is nulled
            // so a second Dispose call skips it.
            base.Dispose(disposing);

            if(disposing)
            {
                Proxy = null;

                if (m_presenter != null)
                {
                    m_presenter.Dispose();
                    m_presenter = null;
                }
            }
        }

        /// <summary>
        /// Turning on checked-only clears any text search. Turning it off reloads the list, unless
        /// the change came from ApplyTextFilter, which refreshes by itself.
        /// </summary>
        protected override void OnShowOnlyCheckedEntitiesChanged()
        {
            base.OnShowOnlyCheckedEntitiesChanged();
            if (ShowOnlyCheckedEntities)
            {
                ApplyTextFilter(string.Empty);
            }
            else
            {
                // Avoid reloading while we're applying the filter because we're unchecking.
                if(!m_isApplyingFilter)
                {
                    Refresh();
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Called when [button expander checked].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void OnButtonExpanderChecked(object sender, RoutedEventArgs e)
        {
            // The ToggleButton's Tag is bound to the row's BrowserItem. Other senders or tags are
            // ignored.
            var button = sender as FrameworkElement;
            if (button == null)
            {
                return;
            }

            var browserItem = button.Tag as BrowserItem;

            if (browserItem == null)
            {
                return;
            }
            // Expanding is started here and may complete later, whereas collapsing happens in one
            // call.
            browserItem.BeginExpand();
        }

        /// <summary>
        /// Called when [button expander unchecked].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void OnButtonExpanderUnchecked(object sender, RoutedEventArgs e)
        {
            var button = sender as FrameworkElement;

            if (button == null)
            {
                return;
            }

            var browserItem = button.Tag as BrowserItem;

            if (browserItem == null)
            {
                return;
            }

            browserItem.Collapse();
        }

        /// <summary>
        /// Called when [list view item double click].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void OnListViewItemDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Returns early when there are no subscribers, before inspecting the clicked element.
            if (ItemDoubleClicked == null)
            {
                return;
            }

            // Avoid raising double click events if there are no entity inside.
            var browserItem = ((FrameworkElement)e.OriginalSource).DataContext as BrowserItem;
            if (browserItem == null)
            {
                return;
            }

            ItemDoubleClicked(this, new EntityBrowser.ItemDoubleClickEventArgs(browserItem));
        }

        /// <summary>
        /// Called when [list view selection changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void OnListViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectionChanged != null)
            {
                // The original event args are forwarded, with this control as the sender.
                SelectionChanged(this, e);
            }
        }

        /// <summary>
        /// Handles the FilterCleared event of the OnSearchBoxFilterCleared control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnSearchBoxFilterCleared(object sender, EventArgs e)
        {
            ApplyTextFilter(string.Empty);
        }

        /// <summary>
        /// Handles the SearchRequested event of the OnSearchBoxSearchRequested control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnSearchBoxSearchRequested(object sender, EventArgs e)
        {
            ApplyTextFilter(m_searchTextbox.Text);
        }

        /// <summary>
        /// Handles the KeyDown event of the OnSearchBoxKeyDown control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void OnSearchBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // The search box's filter flag is updated before filtering, so an empty text on
                // Return shows no active filter.
                m_searchTextbox.HasFilter = !string.IsNullOrEmpty(m_searchTextbox.Text);
                ApplyTextFilter(m_searchTextbox.Text);
                e.Handled = true;
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Initializes the specified workspace.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        public void Initialize(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            // Columns must be filled before this call, because they are copied into the grid here.
            // Calling it twice would add them again.
            if (workspace == null)
            {
                throw new ArgumentNullException();
            }

            Workspace = workspace;
            Proxy = workspace.Proxy;

            foreach (var column in m_columns)
            {
                m_gridView.Columns.Add(column);
            }

            // The presenter is initialized last, after the proxy and columns are in place.
            m_presenter.Initialize(workspace);
        }

        /// <summary>
        /// Refreshes the contents for the selected entity type.
        /// </summary>
        public void Refresh()
        {
            // Not awaited: the reload runs in the background and any failure is not reported to
            // the caller.
            TaskEx.FireAndForget(m_presenter.RefreshAsync(true));
        }

        /// <summary>
        /// Applies the filter.
        /// </summary>
        /// <param name="searchText">The searched text.</param>
        private void ApplyTextFilter(string searchText)
        {
            // Re-entry guard. Setting ShowOnlyCheckedEntities below raises
            // OnShowOnlyCheckedEntitiesChanged, which would otherwise apply the filter and refresh
            // again.
            if (m_isApplyingFilter)
            {
                return;
            }
            try
            {
                // Set global variable to avoid multiple execution when changing ShowOnlyCheckedEntities property
                m_isApplyingFilter = true;
                // A null or empty text clears the search. A non-empty search turns off
                // checked-only mode, so the two filters are never combined.
                if (string.IsNullOrEmpty(searchText))
                {
                    IsSearchApplied = false;
                    m_searchTextbox.Clear();
                    m_presenter.TextFilter = null;
                }
                else
                {
                    IsSearchApplied = true;
                    ShowOnlyCheckedEntities = false;
                    m_presenter.TextFilter = m_searchTextbox.Text;
                }

                // One refresh covers both the text filter change and any checked-only change made
                // above.
                Refresh();
            }
            finally
            {
                // The guard is reset in finally, so a throwing refresh does not block later
                // filters.
                m_isApplyingFilter = false;
            }
        }
        #endregion

        #region Private fields
        private bool m_isApplyingFilter;
        #endregion
    }
}
