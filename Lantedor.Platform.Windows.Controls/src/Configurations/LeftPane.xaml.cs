/*
 * Hosts an entity browser and an option list for a configuration page and keeps the browser's
 * entity types, selection, filter, partition display and view type in step with that page.
 * Initialize must run before anything else, since it stores the workspace, proxy and page that
 * every subscription and handler reads. Page events drive RefreshAsync and selection changes, and
 * browser selection is passed back to the page, throttled by a timer when changes come in quick
 * succession. Proxy add/remove events recompute whether partitions can be shown. Dispose detaches
 * all handlers and disposes the browser and its drag-drop manager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Lantedor.Platform.Windows;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Pages;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Threading.Tasks;
using Lantedor.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Extensions;

namespace Lantedor.Platform.Windows.Controls.Configurations
{
    /// <summary>
    /// Interaction logic for LeftPane.xaml
    /// </summary>
    public partial class LeftPane : IDisposable
    {
        /// <summary>
        /// Read-only dependency property key backing Page; only Initialize sets the value, through
        /// the private setter.
        /// </summary>
        static readonly DependencyPropertyKey PagePropertyKey = DependencyProperty.RegisterReadOnly("Page", typeof(IConfigurationPage), typeof(LeftPane), new PropertyMetadata());
        /// <summary>
        /// Holds back selection changes that arrive close together; on each tick ApplySelection
        /// runs and stops it, so it acts as a one-shot delay.
        /// </summary>
        private readonly DispatcherTimer m_selectionChangeTimer = new DispatcherTimer();
        private EntityBrowserDragDropManager m_entityBrowserDragDropManager = new EntityBrowserDragDropManager();
        /// <summary>
        /// Milliseconds since the last applied or deferred selection change beyond which a new
        /// browser selection is passed to the page at once instead of being deferred.
        /// </summary>
        private const int SelectionTimeout = 500;

        public static readonly DependencyProperty HasMultiplePartitionsProperty = DependencyProperty.Register(
            "HasMultiplePartitions", typeof(bool), typeof(LeftPane), new PropertyMetadata(false));

        /// <summary>
        /// Set while OnOptionListSelectionChanged puts back the previous option, so the
        /// SelectionChanged event raised by that write is ignored.
        /// </summary>
        private bool m_isInternalSelection;

        /// <summary>
        /// Environment.TickCount value of the most recent selection change, compared against
        /// SelectionTimeout.
        /// </summary>
        private int m_lastSelectionChange;

        private DependencyPropertyDescriptor m_EntityBrowserViewTypeDescriptor;

        /// <summary>
        /// True when the browser's SelectEntity returned false for the page's displayed entity;
        /// while set, a rename request is held back instead of started.
        /// </summary>
        private bool m_isSelectingPageDisplayedEntity;

        /// <summary>
        /// A held-back rename that ApplySelection starts once the browser selection matches the
        /// page's displayed entity.
        /// </summary>
        private bool m_isPageRenameSelectedEntityPending;
        
        /// <summary>
        /// Page and displayed entity of a refresh currently running; reset to Empty when the
        /// refresh ends, so it only suppresses overlapping duplicate refreshes.
        /// </summary>
        private RefreshBrowserContext m_currentRefreshBrowserContext = RefreshBrowserContext.Empty;

        private struct RefreshBrowserContext
        {
            /// <summary>
            /// Empty is the only instance with IsEmpty true, so it never equals a real context,
            /// even one whose selection is Guid.Empty.
            /// </summary>
            public static readonly RefreshBrowserContext Empty = new RefreshBrowserContext(null, Guid.Empty) { IsEmpty = true };

            public IConfigurationPage Page { get; }
            public Guid Selection { get; }

            public bool IsEmpty { get; private set; }

            public RefreshBrowserContext(IConfigurationPage page, Guid selection)
            {
                Page = page;
                Selection = selection;
                IsEmpty = false;
            }

            /// <summary>
            /// Value comparison of the emptiness flag, selection id and page, where two null pages
            /// count as equal and one null page does not.
            /// </summary>
            public bool Equals(RefreshBrowserContext other)
            {
                return IsEmpty == other.IsEmpty && Selection == other.Selection &&  ((Page == null && other.Page == null) || (Page != null && other.Page != null && Page.Equals(other.Page)));
            }
        }

        public LeftPane()
        {
            InitializeComponent();

            Loaded += OnLoaded;
            // Subscribed here and not in Initialize because the option list exists once
            // InitializeComponent has run and does not depend on the page.
            SubscribeNavigationBarEvents();

            // Deferred selections are applied 250 ms after the latest deferral.
            m_selectionChangeTimer.Interval = TimeSpan.FromMilliseconds(250);
            m_selectionChangeTimer.Tick += OnTimerSelectionChangeTick;
        }

        public IConfigurationPage Page
        {
            get { return (IConfigurationPage)GetValue(PagePropertyKey.DependencyProperty); }
            private set { SetValue(PagePropertyKey, value); }
        }

        public bool HasMultiplePartitions
        {
            get { return (bool)GetValue(HasMultiplePartitionsProperty); }
            set { SetValue(HasMultiplePartitionsProperty, value); }
        }

        public IDatastoreProxy Proxy { get; private set; }

        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// The page may be null; the Subscribe methods and RefreshAsync skip it in that case. The
        /// properties are assigned first because every Subscribe call reads them.
        /// </summary>
        public void Initialize(IWorkspace workspace, IConfigurationPage page)
        {
            Guard.ArgumentNotNull(workspace, "workspace");

            Workspace = workspace;
            Proxy = workspace.Proxy;
            Page = page;

            m_entityBrowser.Initialize(workspace);
            m_entityBrowserDragDropManager.Initialize(workspace, page, m_entityBrowser);
            SubscribeProxy();
            SubscribeEntityBrowser();
            SubscribePage();
            UpdateHasMultiplePartitions();
        }

        /// <summary>
        /// Rebuilds the browser's entity type lists from the page, optionally clears selection and
        /// filter, reloads the browser and reselects the page's displayed entity. Does nothing
        /// before the control is loaded or without a page.
        /// </summary>
        public async Task RefreshAsync(bool clearSelection, bool clearFilter)
        {
            if (m_entityBrowser == null || !IsLoaded)
            {
                return;
            }
            var page = Page;
            if (page == null)
            {
                return;
            }
            var refreshBrowserContext = new RefreshBrowserContext(page, page.DisplayedEntity);
            // A call matching the refresh still in progress is skipped only if it would have
            // nothing extra to do: no filter to clear, and no selection to clear, which holds when
            // the page shows an entity or nothing is selected.
            if (refreshBrowserContext.Equals(m_currentRefreshBrowserContext) &&
                (!clearFilter || !m_entityBrowser.IsFiltered) &&
                (!clearSelection || page.DisplayedEntity != Guid.Empty || !m_entityBrowser.SelectedEntityItems.Any()))
            {
                return;
            }
            // Recorded before the first await so an overlapping call, and
            // OnPageDisplayedEntityChanged, can see which refresh is in progress.
            m_currentRefreshBrowserContext = refreshBrowserContext;

            try
            {
                m_entityBrowser.EntityTypes.Clear();
                m_entityBrowser.EntityTypes.AddRange(page.EntityTypes);

                m_entityBrowser.SearchableEntityTypes = new EntityTypeCollectionData(page.EntityTypes);
                // The partition view needs both partition kinds in its type list even if the page
                // does not list them; other views drop UnassignedPartition but keep RootPartition
                // if the page supplied it.
                if (m_entityBrowser.Provider is EntityBrowserPartitionView)
                {
                    if (!m_entityBrowser.EntityTypes.Contains(EntityType.RootPartition))
                    {
                        m_entityBrowser.EntityTypes.Add(EntityType.RootPartition, Array.Empty<byte>());
                    }
                    if (!m_entityBrowser.EntityTypes.Contains(EntityType.UnassignedPartition))
                    {
                        m_entityBrowser.EntityTypes.Add(EntityType.UnassignedPartition, Array.Empty<byte>());
                    }
                }
                else if (m_entityBrowser.EntityTypes.Contains(EntityType.UnassignedPartition))
                {
                    m_entityBrowser.EntityTypes.Remove(EntityType.UnassignedPartition);
                }

                var entityBrowserProvider = m_entityBrowser.Provider;
                if (entityBrowserProvider != null)
                {
                    entityBrowserProvider.EntityTypes.ClearRoleTypes();
                    entityBrowserProvider.EntityTypes.AddRoleSubType(page.RoleTypes);
                }

                // Copied after the partition adjustments so every displayed type, including any
                // partition type added above, is also selectable.
                m_entityBrowser.SelectableEntityTypes.Clear();
                foreach (EntityType entityType in m_entityBrowser.EntityTypes)
                {
                    m_entityBrowser.SelectableEntityTypes.Add(entityType, Array.Empty<byte>());
                }

                if (clearSelection)
                {
                    m_entityBrowser.ClearSelectedItems();
                }
                if (clearFilter)
                {
                    m_entityBrowser.ClearFilter();
                }

                // AutoUpdate is only switched on here, never off, so it stays on after a later
                // refresh without UnitGroup.
                var isAutomaticUpdatesEnabled = m_entityBrowser.EntityTypes.Contains(EntityType.UnitGroup);
                if (isAutomaticUpdatesEnabled)
                {
                    m_entityBrowser.AutoUpdate = true;
                }


                // The displayed entity is passed to the browser refresh as a one-item context
                // list; with no displayed entity the argument is null.
                var displayedEntityContext = page.DisplayedEntity != Guid.Empty
                    ? new BrowserItemContext(page.DisplayedEntity).ObjectToList()
                    : null;
                await m_entityBrowser.RefreshAsync(displayedEntityContext);

                // After reloading, the displayed entity is selected if it is not already; with no
                // displayed entity the first entity is selected only when the page asks for it.
                if (page.DisplayedEntity != Guid.Empty)
                {
                    if (page.DisplayedEntity != m_entityBrowser.SelectedEntity)
                    {
                        m_entityBrowser.SelectEntity(Page.DisplayedEntity);
                    }
                }
                else if (page.AutoSelectFirstEntity)
                {
                    m_entityBrowser.SelectFirstEntity();
                }
                else if (page.DisplayedEntity != Guid.Empty && page.DisplayedEntity != m_entityBrowser.SelectedEntity)
                {
                    m_entityBrowser.SelectEntity(page.DisplayedEntity);
                }
            }
            finally
            {
                // Always cleared, even if the refresh throws, so a failed refresh never blocks the
                // next identical request.
                m_currentRefreshBrowserContext = RefreshBrowserContext.Empty;
            }
        }

        void SubscribeNavigationBarEvents()
        {
            if (m_optionList != null)
            {
                m_optionList.SelectionChanged += OnOptionListSelectionChanged;
            }
        }

        void UnsubscribeNavigationBarEvents()
        {
            if (m_optionList != null)
            {
                m_optionList.SelectionChanged -= OnOptionListSelectionChanged;
            }
        }

        void SubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.EntityManager.EntityAdded += OnEntityAdded;
                Proxy.EntityManager.EntityRemoved += OnEntityRemoved;
            }
        }

        void UnsubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.EntityManager.EntityAdded -= OnEntityAdded;
                Proxy.EntityManager.EntityRemoved -= OnEntityRemoved;
            }
        }

        void SubscribeEntityBrowser()
        {
            if (m_entityBrowser != null)
            {
                m_entityBrowser.PreviewSelectionChanged += OnEntityBrowserPreviewSelectionChanged;
                m_entityBrowser.SelectionChanged += OnEntityBrowserSelectionChanged;
                m_entityBrowser.ShowPartitionsChanged += OnEntityBrowserShowPartitionsChanged;
            }
        }

        void UnsubscribeEntityBrowser()
        {
            if (m_entityBrowser != null)
            {
                m_entityBrowser.PreviewSelectionChanged -= OnEntityBrowserPreviewSelectionChanged;
                m_entityBrowser.SelectionChanged -= OnEntityBrowserSelectionChanged;
                m_entityBrowser.ShowPartitionsChanged -= OnEntityBrowserShowPartitionsChanged;
            }
        }

        void SubscribePage()
        {
            if (Page != null)
            {
                Page.ActiveViewTypeChanged += OnPageActiveViewTypeChanged;
                Page.DeleteCompleted += OnDeleteCompleted;
                Page.DisplayedEntityChanged += OnPageDisplayedEntityChanged;
                Page.IsShowPartitionsEnabledChanged += OnEntityBrowserIsShowPartitionsEnabledChanged;
                Page.RefreshRequired += OnPageRefreshRequired;
                Page.RenameSelectedEntityRequested += OnPageRenameSelectedEntityRequested;
            }
        }

        void UnsubscribePage()
        {
            if (Page != null)
            {
                Page.ActiveViewTypeChanged -= OnPageActiveViewTypeChanged;
                Page.DeleteCompleted -= OnDeleteCompleted;
                Page.DisplayedEntityChanged -= OnPageDisplayedEntityChanged;
                Page.IsShowPartitionsEnabledChanged -= OnEntityBrowserIsShowPartitionsEnabledChanged;
                Page.RefreshRequired -= OnPageRefreshRequired;
                Page.RenameSelectedEntityRequested -= OnPageRenameSelectedEntityRequested;
            }
        }

        /// <summary>
        /// Pushes the browser's selection to the page, first starting any held-back rename, then
        /// clears both pending flags. It also stamps the time, so a selection change within
        /// SelectionTimeout of this one is deferred.
        /// </summary>
        void ApplySelection()
        {
            m_selectionChangeTimer.Stop();
            m_lastSelectionChange = Environment.TickCount;

            if (m_entityBrowser != null)
            {
                if (m_isPageRenameSelectedEntityPending && Page.DisplayedEntity == m_entityBrowser.SelectedEntity)
                {
                    m_entityBrowser.StartRenameEntity(Page.DisplayedEntity);
                }

                Page.SelectedItems = m_entityBrowser.SelectedEntityItems;
            }

            m_isSelectingPageDisplayedEntity = false;
            m_isPageRenameSelectedEntityPending = false;
        }

        /// <summary>
        /// Restarting the timer postpones the apply on each call: changes at 0 and 100 ms give one
        /// apply at about 350 ms.
        /// </summary>
        void DeferSelection()
        {
            m_lastSelectionChange = Environment.TickCount;
            m_selectionChangeTimer.Stop();
            m_selectionChangeTimer.Start();
        }

        /// <summary>
        /// Agents map to their role id; any other entity, or an id the proxy does not resolve, is
        /// returned unchanged.
        /// </summary>
        Guid GetViewableEntity(Guid entityId)
        {
            var entity = Proxy.EntityManager.GetEntity<IBOEntity>(entityId);

            return entity is IBOAgent ? ((IBOAgent)entity).RoleId : entityId;
        }

        /// <summary>
        /// Updates the HasMultiplePartitions property.
        /// </summary>
        void UpdateHasMultiplePartitions()
        {
            if (Proxy.EntityManager.SystemConfiguration == null || m_entityBrowser == null)
            {
                return;
            }

            // Partitions count as multiple when at least one root partition exists and the feature
            // with this fixed id is available.
            HasMultiplePartitions = Proxy.EntityManager.SystemConfiguration.RootPartitions.Count > 0 && FeatureAvailabilityManager.Instance.IsAvailable(new[] { "9260e773-4d06-4778-99e6-a638b2e4e6e1" });
            if (!HasMultiplePartitions)
            {
                // Turning the browser's partition display off keeps it from staying on when
                // partitions are no longer offered.
                m_entityBrowser.ShowPartitions = false;
            }
        }

        /// <summary>
        /// Recomputes partition availability at most once per event, on the first update of an
        /// UnassignedPartition entity; other entity types are ignored.
        /// </summary>
        void OnEntityAdded(object sender, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.EntityAddedEventArgs e)
        {
            foreach (var eventInsert in e.Updates)
            {
                if (eventInsert.EntityType == EntityType.UnassignedPartition)
                {
                    UpdateHasMultiplePartitions();
                    return;
                }
            }
        }

        /// <summary>
        /// Same rule as OnEntityAdded, applied to removals.
        /// </summary>
        void OnEntityRemoved(object sender, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.EntityRemovedEventArgs e)
        {
            foreach (var eventInsert in e.Updates)
            {
                if (eventInsert.EntityType == EntityType.UnassignedPartition)
                {
                    UpdateHasMultiplePartitions();
                    return;
                }
            }
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Runs the first refresh once the control is loaded, because RefreshAsync returns
            // early before that.
            TaskEx.FireAndForget(RefreshAsync(false, false));
        }

        void OnTimerSelectionChangeTick(object sender, EventArgs e)
        {
            ApplySelection();
        }

        void OnDelete(object sender, ExecutedRoutedEventArgs e)
        {
            // When DeleteSelectedEntities returns false the browser is reloaded.
            if (!Page.DeleteSelectedEntities() && m_entityBrowser != null)
            {
                m_entityBrowser.Refresh();
            }
        }

        void OnDeleteCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Page.CanDeleteSelectedEntities();
        }

        /// <summary>
        /// Cancels the browser's selection change when the page's EndModifications returns false or
        /// null, leaving the current selection in place.
        /// </summary>
        void OnEntityBrowserPreviewSelectionChanged(object sender, CancelEventArgs e)
        {
            e.Cancel = !Page.EndModifications().GetValueOrDefault();
        }

        void OnEntityBrowserSelectionChanged(object sender, EventArgs e)
        {
            // Selections that include BrowserItem.Empty are never passed to the page.
            if (m_entityBrowser == null || m_entityBrowser.SelectedEntityItems.Contains(BrowserItem.Empty))
            {
                return;
            }

            var tickCount = Environment.TickCount;
            // Example: if the last change was 800 ms ago the selection is applied at once; if it
            // was 200 ms ago it is deferred to the timer.
            if (tickCount - m_lastSelectionChange > SelectionTimeout)
            {
                ApplySelection();
            }
            else
            {
                DeferSelection();
            }
        }

        void OnEntityBrowserShowPartitionsChanged(object sender, EventArgs e)
        {
            // Only a ConfigurationPage receives the browser's partition setting; other page types
            // are left unchanged.
            var page = Page as ConfigurationPage;
            if (page != null)
            {
                page.IsShowPartitionsEnabled = m_entityBrowser.ShowPartitions;
                page.UpdateActiveView();
            }
        }

        /// <summary>
        /// A delete that removed nothing reloads the browser.
        /// </summary>
        void OnDeleteCompleted(object sender, DeleteCompletedEventArgs e)
        {
            if (e.DeletedEntities.Count == 0 && m_entityBrowser != null)
            {
                m_entityBrowser.Refresh();
            }
        }

        /// <summary>
        /// If the browser already shows the page's view type, refresh now; otherwise wait for the
        /// browser's ViewType property to change and refresh from that handler.
        /// </summary>
        void OnPageActiveViewTypeChanged(object sender, EventArgs e)
        {
            if (m_entityBrowser.ViewType == Page.ActiveViewType)
            {
                TaskEx.FireAndForget(RefreshAsync(false, false));
            }
            else
            {
                if (m_EntityBrowserViewTypeDescriptor == null)
                {
                    // The descriptor is looked up once and kept for later view type changes.
                    m_EntityBrowserViewTypeDescriptor = DependencyPropertyDescriptor.FromProperty(EntityBrowser.ViewTypeProperty, typeof(EntityBrowser));
                }
                if (m_EntityBrowserViewTypeDescriptor != null)
                {
                    m_EntityBrowserViewTypeDescriptor.AddValueChanged(m_entityBrowser, OnEntityBrowserViewTypeChanged);
                }
            }
        }

        /// <summary>
        /// Detaches itself once the browser's view type matches the page, so the refresh runs once
        /// for each wait.
        /// </summary>
        void OnEntityBrowserViewTypeChanged(object sender, EventArgs e)
        {
            if (m_entityBrowser.ViewType == Page.ActiveViewType)
            {
                if (m_EntityBrowserViewTypeDescriptor != null)
                {
                    m_EntityBrowserViewTypeDescriptor.RemoveValueChanged(m_entityBrowser, OnEntityBrowserViewTypeChanged);
                }
                TaskEx.FireAndForget(RefreshAsync(false, false));
            }
        }

        void OnPageDisplayedEntityChanged(object sender, EventArgs e)
        {
            // Ignores changes before loading, and changes to the entity a running refresh is
            // already selecting. With no refresh running, Selection is Guid.Empty, so a change to
            // no displayed entity is ignored too.
            if (!IsLoaded || m_currentRefreshBrowserContext.Selection == Page.DisplayedEntity)
            {
                return;
            }
            m_isSelectingPageDisplayedEntity = false;

            var tEntity = GetViewableEntity(Page.DisplayedEntity);
            // Selects the viewable form of the entity (an agent's role) only when it is not
            // already selected and the proxy resolves it; a filter is cleared and the browser
            // reloaded first so the entity can be found.
            if (m_entityBrowser != null && !m_entityBrowser.SelectedEntities.Contains(tEntity))
            {
                var entity = Proxy.EntityManager.GetEntity<IBOEntity>(tEntity);
                if (entity != null)
                {
                    m_entityBrowser.ClearSelectedItems();
                    if (m_entityBrowser.IsFiltered)
                    {
                        m_entityBrowser.ClearFilter();
                        m_entityBrowser.Refresh();
                    }
                    m_isSelectingPageDisplayedEntity = !m_entityBrowser.SelectEntity(tEntity);
                    m_entityBrowser.ScrollIntoView();
                }
            }
        }

        /// <summary>
        /// The opposite direction of OnEntityBrowserShowPartitionsChanged: a change on the page is
        /// copied to the browser.
        /// </summary>
        private void OnEntityBrowserIsShowPartitionsEnabledChanged(object sender, EventArgs e)
        {
            var page = Page as ConfigurationPage;
            if (page != null)
            {
                m_entityBrowser.ShowPartitions = page.IsShowPartitionsEnabled;
            }
        }

        /// <summary>
        /// While the displayed entity is still being selected, the rename is deferred to
        /// ApplySelection; otherwise it starts at once.
        /// </summary>
        void OnPageRenameSelectedEntityRequested(object sender, EventArgs e)
        {
            if (m_isSelectingPageDisplayedEntity)
            {
                m_isPageRenameSelectedEntityPending = true;
            }
            else
            {
                m_entityBrowser.StartRenameEntity(Page.DisplayedEntity);
            }
        }
        
        void OnPageRefreshRequired(object sender, RefreshRequiredEventArgs e)
        {
            TaskEx.FireAndForget(RefreshAsync(e.ClearSelection, e.ClearFilter));
        }

        /// <summary>
        /// Passes the option list choice to OptionListSelectionChanged subscribers once the page
        /// ends its modifications; if it does not, the previous option is restored.
        /// </summary>
        void OnOptionListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (OptionListSelectionChanged == null || m_isInternalSelection)
            {
                return;
            }
            if (!Page.EndModifications().GetValueOrDefault())
            {
                try
                {
                    m_isInternalSelection = true;
                    // The first removed item is the previous choice; with none, the list is
                    // cleared.
                    m_optionList.SelectedItem = e.RemovedItems.Count > 0 ? e.RemovedItems[0] : null;
                }
                finally
                {
                    m_isInternalSelection = false;
                }
            }
            else
            {
                if (e.AddedItems.Count > 0)
                {
                    var item = e.AddedItems[0] as NavigationBarItem;
                    if (item == null)
                    {
                        return;
                    }
                    // Only TaskCustomItem content is raised; other item content raises nothing.
                    if (item.Content is TaskCustomItem) // custom item
                    {
                        var customItem = (TaskCustomItem)item.Content;
                        OptionListSelectionChanged(sender, new EventArgs<Enum>(customItem));
                    }
                }
                else
                {
                    // Clearing the list is reported as EntityType.Unknown.
                    OptionListSelectionChanged(sender, new EventArgs<Enum>(EntityType.Unknown));
                }
            }
        }

        public event EventHandler<EventArgs<Enum>> OptionListSelectionChanged;

        void OnRefresh(object sender, ExecutedRoutedEventArgs e)
        {
            if (m_entityBrowser != null)
            {
                m_entityBrowser.Refresh();
            }
        }

        void OnRefreshCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Detaches from every source first so no handler runs while the browser and drag-drop
        /// manager are disposed; the null fields then make the browser-guarded handlers and
        /// RefreshAsync return early.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeProxy();
            UnsubscribeEntityBrowser();
            UnsubscribePage();
            UnsubscribeNavigationBarEvents();

            if (m_entityBrowserDragDropManager != null)
            {
                m_entityBrowserDragDropManager.Dispose();
                m_entityBrowserDragDropManager = null;
            }

            if (m_entityBrowser != null)
            {
                m_entityBrowser.Dispose();
                m_entityBrowser = null;
            }
        }
    }
}
