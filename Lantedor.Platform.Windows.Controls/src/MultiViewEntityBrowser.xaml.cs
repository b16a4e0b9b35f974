/*
 * Puts an entity type picker in front of an EntityBrowser so the user chooses which type the
 * browser lists. A presenter holds the type lists, overrides and checked-entity rules. Most public
 * members forward either to the presenter or to the inner browser, and browser events are
 * re-raised from this control without change. Initialize must receive a workspace before
 * SelectedEntities is read, because that property resolves entities through the workspace proxy.
 * The combo box is filled the first time the control becomes visible, and combo selections are
 * passed to the presenter's asynchronous type filter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Config;
using Lantedor.Sentinel.Resources;
using Lantedor.Sentinel.Windows;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Windows.Controls;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Threading.Tasks;
using Lantedor.Utils;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// MultiViewEntityBrowser is a wrapper around our EntityBrowser that lets the user pick
    /// the entity type to browse
    /// </summary>
    public partial class MultiViewEntityBrowser : UserControl, IDisposable
    {
        #region Fields

        /// <summary>
        /// ActionText defaults to a localized string that is looked up when the type is first
        /// initialized.
        /// </summary>
        public static readonly DependencyProperty ActionTextProperty = DependencyProperty.Register("ActionText", typeof(string), typeof(MultiViewEntityBrowser), new PropertyMetadata(TLanguage.GetString(25)));
        /// <summary>
        /// Stays false until OnIsVisibleChanged finds more than one type item.
        /// </summary>
        public static readonly DependencyProperty CanSelectEntityTypeProperty = DependencyProperty.Register("CanSelectEntityType", typeof(bool), typeof(MultiViewEntityBrowser), new PropertyMetadata(false));
        public static readonly DependencyProperty ShowInTileOnDoubleClickProperty = DependencyProperty.Register("ShowInTileOnDoubleClick", typeof(bool), typeof(MultiViewEntityBrowser), new PropertyMetadata(true));
        /// <summary>
        /// Created together with the control, and it holds the type state for the control's whole
        /// lifetime.
        /// </summary>
        private readonly MultiViewEntityBrowserPresenter m_presenter = new MultiViewEntityBrowserPresenter();
        /// <summary>
        /// Makes repeated Dispose calls do nothing.
        /// </summary>
        private bool m_disposed;
        /// <summary>
        /// Set by Initialize. SelectedEntities dereferences it, so it must be set before that
        /// property is read.
        /// </summary>
        private IWorkspace m_workspace;

        #endregion

        #region Events

        /// <summary>Raised before we perform a query</summary>
        public event EventHandler<BeforeQueryLaunchedEventArgs> BeforeQueryLaunched;
        /// <summary>Raised before we perform an advanced search query</summary>
        public event EventHandler<BeforeQueryLaunchedEventArgs> BeforeSearchQueryLaunched;
        /// <summary>Raised when our checked items list changed</summary>
        public event EventHandler CheckedItemsChanged;
        /// <summary>Raised when the user requests to filter search results</summary>
        public event EventHandler<EntityQueryCompletedEventArgs> FilterSearchResults;
        /// <summary>Raised when the user double click the main list box</summary>
        public event EventHandler<EntityBrowser.ItemDoubleClickEventArgs> ItemDoubleClick;
        /// <summary>Raised when our main listbox selection change</summary>
        public event EventHandler SelectionChanged;
        /// <summary>Raised when the presenter is refreshed / loaded</summary>
        public event EventHandler Refreshed;

        #endregion

        #region Constructor

        /// <summary>Constructor</summary>
        public MultiViewEntityBrowser()
        {
            InitializeComponent();

            m_presenter.Refreshed += OnPresenterRefreshed;
            m_entityBrowser.SelectionChanged += OnEntityBrowserSelectionChanged;
            m_entityBrowser.ItemDoubleClick += OnEntityBrowserItemDoubleClick;
            m_entityBrowser.CheckedItemsChanged += OnEntityBrowserCheckedItemsChanged;
            // Layout direction follows the current UI culture, so right-to-left languages are
            // mirrored.
            FlowDirection = TLanguage.CultureFlowDirection;
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        protected void Dispose(bool disposing)
        {
            // A call with disposing false does nothing, and after the first real call m_disposed
            // blocks any further cleanup.
            if (disposing && !m_disposed)
            {
                m_presenter.Refreshed -= OnPresenterRefreshed;
                // The field is set to null after the inner browser is disposed, so members that
                // forward to it, such as CheckedItems or IsCheckable, must not be used after
                // disposal.
                if (m_entityBrowser != null)
                {
                    m_entityBrowser.SelectionChanged -= OnEntityBrowserSelectionChanged;
                    m_entityBrowser.ItemDoubleClick -= OnEntityBrowserItemDoubleClick;
                    m_entityBrowser.BeforeQueryLaunched -= OnEntityBrowserBeforeQueryLaunched;
                    m_entityBrowser.Dispose();
                    m_entityBrowser = null;
                }

                m_disposed = true;
            }
        }

        #endregion

        #region Event Handlers

        private void OnComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The "as" cast passes null to the presenter when the selection is cleared or is not
            // an EntityTypeItem. FireAndForget starts the task without awaiting it here.
            m_presenter.ApplyTypeFilterAsync(m_typesCombo.SelectedItem as EntityTypeItem, true).FireAndForget();
        }

        private void OnEntityBrowserBeforeQueryLaunched(object sender, BeforeQueryLaunchedEventArgs e)
        {
            // The forwarding handlers pass on the original sender, so subscribers see the inner
            // browser, not this control, as the sender.
            BeforeQueryLaunched?.Invoke(sender, e);
        }

        private void OnEntityBrowserBeforeSearchQueryLaunched(object sender, BeforeQueryLaunchedEventArgs e)
        {
            BeforeSearchQueryLaunched?.Invoke(sender, e);
        }

        private void OnEntityBrowserFilterSearchResults(object sender, EntityQueryCompletedEventArgs e)
        {
            FilterSearchResults?.Invoke(sender, e);
        }

        private void OnEntityBrowserCheckedItemsChanged(object sender, EventArgs e)
        {
            CheckedItemsChanged?.Invoke(sender, e);
        }

        private void OnEntityBrowserItemDoubleClick(object sender, EntityBrowser.ItemDoubleClickEventArgs e)
        {
            ItemDoubleClick?.Invoke(sender, e);
        }

        private void OnEntityBrowserSelectionChanged(object sender, EventArgs e)
        {
            SelectionChanged?.Invoke(sender, e);
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The combo box is filled once, the first time the control is visible while the
            // presenter is not yet loaded. IsLoaded is then set, so later visibility changes skip
            // this block.
            if (!m_presenter.IsLoaded && IsVisible)
            {
                if (m_presenter.EntityTypes.Count >= 0)
                {
                    var items = m_presenter.GetTypeItems(SupportsHierarchicalViews);
                    m_typesCombo.ItemsSource = items;
                    // The presenter picks the starting entry from DefaultEntityType,
                    // PreferAreaView and the included checked entities.
                    m_typesCombo.SelectedItem = m_presenter.GetInitialView(items, DefaultEntityType, PreferAreaView, IncludedCheckedEntities);
                    // The type picker is enabled only when there is a real choice: one item gives
                    // false, three items give true.
                    CanSelectEntityType = items.Count > 1;
                }
                m_presenter.IsLoaded = true;
            }
        }

        private void OnPresenterRefreshed(object sender, EventArgs e)
        {
            Refreshed?.Invoke(sender, e);
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Returns the inner browser itself, which is null after Dispose.
        /// </summary>
        public EntityBrowser Browser => m_entityBrowser;

        public string ActionText
        {
            get { return (string)GetValue(ActionTextProperty); }
            set { SetValue(ActionTextProperty, value); }
        }

        public List<ApplicationType> ApplicationTypes
        {
            get => m_presenter.ApplicationTypes;
            set => m_presenter.ApplicationTypes = value;
        }

        public bool CanSelectEntityType
        {
            get { return (bool)GetValue(CanSelectEntityTypeProperty); }
            set { SetValue(CanSelectEntityTypeProperty, value); }
        }

        public ReadOnlyObservableCollection<Guid> CheckedItems => m_entityBrowser.CheckedItems;

        public IEntityTypeCollectionData EntityTypes => m_presenter.EntityTypes;

        /// <summary>
        /// Read only when the combo box is first filled in OnIsVisibleChanged.
        /// </summary>
        public EntityType DefaultEntityType { get; set; }

        public bool IncludeSystemConfig
        {
            get => m_presenter.IncludeSystemConfig;
            set => m_presenter.IncludeSystemConfig = value;
        }

        public IEntityTypeCollectionData SelectableEntityTypes => m_presenter.SelectableEntityTypes;

        public List<Guid> ExcludedEntities => m_presenter.ExcludedEntities;

        /// <summary>Advanced Search Menu enabled?</summary>
        public bool IsAdvancedSearchAvailable
        {
            get { return m_entityBrowser.IsAdvancedSearchAvailable; }
            set { m_entityBrowser.IsAdvancedSearchAvailable = value; }
        }

        public List<Guid> IncludedCheckedEntities
        {
            get => m_presenter.IncludedCheckedEntities;
            set => m_presenter.IncludedCheckedEntities = value;
        }

        public bool IsCheckable
        {
            get { return m_entityBrowser.IsCheckable; }
            set { m_entityBrowser.IsCheckable = value; }
        }

        public List<Guid> ExcludedCheckedEntities
        {
            get => m_presenter.ExcludedCheckedEntities;
            set => m_presenter.ExcludedCheckedEntities = value;
        }

        /// <summary>Should we show our area view or our standard device view by default?</summary>
        public bool PreferAreaView { get; set; }

        public bool ShowInTileOnDoubleClick
        {
            get { return (bool)GetValue(ShowInTileOnDoubleClickProperty); }
            set { SetValue(ShowInTileOnDoubleClickProperty, value); }
        }

        /// <summary>
        /// This flag is also passed to GetTypeItems when the combo box is filled, and
        /// AutoDetermineMode overwrites it.
        /// </summary>
        public bool SupportsHierarchicalViews
        {
            get { return m_entityBrowser.SupportsHierarchicalViews; }
            set { m_entityBrowser.SupportsHierarchicalViews = value; }
        }

        public List<Guid> SelectedEntities
        {
            get
            {
                // A new list is built on each read. It keeps the inner browser's selected ids that
                // are not excluded, that resolve to an entity, and whose type is among the browser
                // types for the current combo item, with duplicates dropped. For example, with
                // selection [A camera, B door, A] and browser types {camera}, the result is [A].
                // It is empty when the combo has no EntityTypeItem or the item maps to no types.
                var browserSelection = new List<Guid>();
                if (m_typesCombo.SelectedItem is EntityTypeItem selectedItem)
                {
                    var browserEntityTypes = m_presenter.GetBrowserEntityTypes(selectedItem);

                    // Only return the actual selection if we effectively have entity types to return
                    if (browserEntityTypes.Any())
                    {
                        foreach (var entityId in m_entityBrowser.SelectedEntities)
                        {
                            // A null ExcludedEntities list means no id is excluded.
                            if (ExcludedEntities == null || !ExcludedEntities.Contains(entityId))
                            {
                                // Ids that do not resolve to an entity are skipped rather than
                                // returned.
                                var entity = m_workspace.Proxy.EntityManager.GetEntity<IBOEntity>(entityId);
                                if ((entity != null) && browserEntityTypes.Contains(entity.Type))
                                {
                                    // Avoid duplicates
                                    if (!browserSelection.Contains(entityId))
                                        browserSelection.Add(entityId);
                                }
                            }
                        }
                    }
                }

                return browserSelection;
            }
        }

        public bool ClearCheckedItemsOnEntityTypeSelection
        {
            get => m_presenter.ClearCheckedItemsOnEntityTypeSelection;
            set => m_presenter.ClearCheckedItemsOnEntityTypeSelection = value;
        }

        public void Initialize(IWorkspace workspace)
        {
            // The workspace is stored first so that SelectedEntities can use it. The presenter
            // then receives both the workspace and the inner browser, and the inner browser
            // receives the workspace last.
            m_workspace = workspace;
            m_presenter.Initialize(workspace, m_entityBrowser);
            m_entityBrowser.Initialize(workspace);
        }

        public void AutoDetermineMode()
        {
            // Replaces the browser's types with the presenter's full list. Hierarchical views are
            // enabled only if every type is in the global hierarchical set, so a single
            // non-hierarchical type turns them off. For example, [area, camera] gives false if
            // camera is not in the set. With no types the loop does not run and the flag stays
            // true.
            m_entityBrowser.EntityTypes.Clear();
            m_entityBrowser.EntityTypes.AddRange(m_presenter.EntityTypes);

            bool supportsHierarchicalViews = true;

            foreach (var type in m_entityBrowser.EntityTypes)
            {
                if (!Lantedor.Sentinel.Common.Config.Define.GlobalTypes.HierarchichalEntityTypes.Contains(type))
                {
                    supportsHierarchicalViews = false;
                    break;
                }
            }
            m_entityBrowser.SupportsHierarchicalViews = supportsHierarchicalViews;

            // Runs after the type list and the hierarchy flag are set, so the browser's mode
            // choice sees both.
            m_entityBrowser.AutoDetermineMode();
        }

        public void InsertEntities(IList<Guid> entityIds)
        {
            m_entityBrowser.InsertEntities(entityIds);
        }

        public async Task InsertEntitiesAsync(IList<Guid> entityIds)
        {
            await m_entityBrowser.InsertEntitiesAsync(entityIds);
        }

        public void OverrideProvider(Type providerType)
        {
            // This overload takes no entity type, while the next one ties the provider override to
            // a single entity type. Both are stored by the presenter.
            m_presenter.OverrideProvider(providerType);
        }

        public void OverrideProvider(EntityType entityType, Type providerType)
        {
            m_presenter.OverrideProvider(entityType, providerType);
        }

        public void OverrideSelectableEntityTypes(EntityType entityType, IEntityTypeCollectionData selectableEntityTypes)
        {
            // Overrides are merged per entity type. If one already exists for entityType, the new
            // types are appended to it. Otherwise a new EntityTypeCollectionData built from the
            // argument is stored, so the stored object is not the argument itself.
            var overridenSelectableEntityTypes = m_presenter.OverridenSelectableEntityTypes;
            if (overridenSelectableEntityTypes.ContainsKey(entityType))
            {
                overridenSelectableEntityTypes[entityType].AddRange(selectableEntityTypes);
            }
            else
            {
                overridenSelectableEntityTypes.Add(entityType, new EntityTypeCollectionData(selectableEntityTypes));
            }
        }

        #endregion
    }
}
