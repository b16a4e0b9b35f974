using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Controls.Search.Providers;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Threading.Tasks;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// The entity browser: a search box over a tree of <see cref="BrowserItem"/>s that the current view
    /// (<see cref="EntityBrowserBase.ViewType"/>) fills. It selects, checks and filters entities through its
    /// <see cref="EntityBrowserPresenter"/>.
    /// </summary>
    public class EntityBrowser : EntityBrowserBase
    {
        /// <summary>
        /// Arguments of <see cref="ItemDoubleClick"/>; a handler that acts on the item marks it handled.
        /// </summary>
        public class ItemDoubleClickEventArgs : EventArgs
        {
            public ItemDoubleClickEventArgs(BrowserItem item)
            {
                Item = item;
            }

            public BrowserItem Item { get; }

            public bool Handled { get; set; }
        }

        /// <summary>
        /// Asked before a drag starts with the dragged item(s): returns what is dragged (an item or a list of
        /// items) or cancels the drag.
        /// </summary>
        public delegate object BeforeDragEventHandler(object source, out bool cancel);

        #region Dependency properties

        public static readonly DependencyProperty ViewTypeProperty =
            DependencyProperty.Register(nameof(ViewType), typeof(Type), typeof(EntityBrowser), new PropertyMetadata(null, OnViewTypePropertyChanged));

        public static readonly DependencyProperty IsCustomFilterEnabledProperty =
            DependencyProperty.Register(nameof(IsCustomFilterEnabled), typeof(bool), typeof(EntityBrowser), new PropertyMetadata(false));

        public static readonly DependencyProperty ShowInTileOnDoubleClickProperty =
            DependencyProperty.Register(nameof(ShowInTileOnDoubleClick), typeof(bool), typeof(EntityBrowser), new PropertyMetadata(true));

        public static readonly DependencyProperty AreOfflineEntitiesShownProperty =
            DependencyProperty.Register(nameof(AreOfflineEntitiesShown), typeof(bool), typeof(EntityBrowser), new PropertyMetadata(false, OnAreOfflineEntitiesShownPropertyChanged));

        private static readonly DependencyPropertyKey CanFilterOfflineEntitiesPropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(CanFilterOfflineEntities), typeof(bool), typeof(EntityBrowser), new PropertyMetadata(false));

        public static readonly DependencyProperty CanFilterOfflineEntitiesProperty = CanFilterOfflineEntitiesPropertyKey.DependencyProperty;

        #endregion

        /// <summary>
        /// The entity types that hold cameras in the tree; a view that shows cameras shows them too.
        /// </summary>
        public static readonly IEntityTypeCollectionData SupportCamerasEntityTypes =
            new EntityTypeCollectionData(EntityType.Area, EntityType.Door, EntityType.Elevator, EntityType.Zone);

        #region Fields

        private static readonly TimeSpan FirstRefreshTimeout = TimeSpan.FromSeconds(30);

        private readonly TextBox m_searchBox = new TextBox();
        private readonly TreeView m_tree = new TreeView();
        private readonly List<BrowserItem> m_selectedItems = new List<BrowserItem>();
        private Point? m_dragStart;
        private readonly TaskCompletionSource<bool> m_firstRefresh = new TaskCompletionSource<bool>();
        private CancellationTokenSource m_refreshCancellation;
        private bool m_isEmptyGuidAllowed;
        private bool m_isSearchAllowed = true;
        private bool m_isSelectingInternally;
        private bool m_showPartitions;

        #endregion

        #region Events

        public event EventHandler SelectionChanged;

        /// <summary>
        /// Raised before the user's selection is taken; a handler may cancel it (e.g. while a page has pending
        /// changes).
        /// </summary>
        public event CancelEventHandler PreviewSelectionChanged;

        public event EventHandler ShowPartitionsChanged;

        public event EventHandler SelectionCleared;

        /// <summary>
        /// Raised with the GUID of the item the user clicked.
        /// </summary>
        public event EventHandler<EventArgs<Guid>> EntityItemClicked;

        public event EventHandler<ItemDoubleClickEventArgs> ItemDoubleClick;

        public event EventHandler IsEmptyGuidAllowedChnaged;

        public event EventHandler<BeforeQueryLaunchedEventArgs> BeforeQueryLaunched;

        /// <summary>
        /// Raised before a query of a text search is launched.
        /// </summary>
        public event EventHandler<BeforeQueryLaunchedEventArgs> BeforeSearchQueryLaunched;

        public event EventHandler QueryCompleted;

        /// <summary>
        /// Raised when a popup of the browser (e.g. the search options) opened.
        /// </summary>
        public event EventHandler PopupOpened;

        /// <summary>
        /// Raised when the browser asks its host to close it (Escape in a drop-down).
        /// </summary>
        public event EventHandler CloseRequested;

        /// <summary>
        /// Raised when dragged entities enter the tree; the handler tells the allowed effects.
        /// </summary>
        public event EventHandler<EntityDragEnterEventArgs> EntityDragEnter;

        public event BeforeDragEventHandler BeforeDrag;

        public event EventHandler<EntityDragOverEventArgs> EntityDragOver;

        public event EventHandler EntityDragLeave;

        public event EventHandler<EntityDroppedEventArgs> EntityDropped;

        #endregion

        public EntityBrowser()
        {
            m_searchBox.KeyDown += OnSearchBoxKeyDown;
            DockPanel.SetDock(m_searchBox, Dock.Top);

            m_tree.ItemTemplate = CreateItemTemplate();
            m_tree.ItemContainerStyle = CreateItemContainerStyle();
            m_tree.SelectedItemChanged += OnTreeSelectedItemChanged;
            m_tree.MouseDoubleClick += OnTreeMouseDoubleClick;
            m_tree.PreviewMouseLeftButtonUp += OnTreePreviewMouseLeftButtonUp;
            m_tree.KeyDown += OnTreeKeyDown;
            m_tree.AllowDrop = true;
            m_tree.PreviewMouseLeftButtonDown += OnTreePreviewMouseLeftButtonDown;
            m_tree.PreviewMouseMove += OnTreePreviewMouseMove;
            m_tree.DragEnter += OnTreeDragEnter;
            m_tree.DragOver += OnTreeDragOver;
            m_tree.DragLeave += OnTreeDragLeave;
            m_tree.Drop += OnTreeDrop;

            var panel = new DockPanel { LastChildFill = true };
            panel.Children.Add(m_searchBox);
            panel.Children.Add(m_tree);
            Content = panel;

            m_presenter.BeforeQueryLaunched += OnPresenterBeforeQueryLaunched;
            m_presenter.ProviderChanged += OnPresenterProviderChanged;
            Loaded += OnLoaded;
        }

        #region Properties

        public override Type ViewType
        {
            get { return (Type)GetValue(ViewTypeProperty); }
            set { SetValue(ViewTypeProperty, value); }
        }

        public override IList<BrowserItem> SelectedEntityItems => m_selectedItems.ToList();

        /// <summary>
        /// The GUID of the first selected entity (empty when nothing is selected).
        /// </summary>
        public Guid SelectedEntity => m_selectedItems.Count > 0 ? m_selectedItems[0].Guid : Guid.Empty;

        public IList<Guid> SelectedEntities
        {
            get { return m_selectedItems.Select(i => i.Guid).ToList(); }
            set { SelectEntities((value ?? new List<Guid>()).Select(g => new BrowserItemContext(g))); }
        }

        /// <summary>
        /// Where the selected item stands in the tree (entity, partition and parent), or null.
        /// </summary>
        public BrowserItemContext SelectedEntityContext
        {
            get
            {
                var item = m_selectedItems.FirstOrDefault();
                return item == null ? null : new BrowserItemContext(item.Guid, item.SpecificPartition, item.Parent?.Guid ?? Guid.Empty);
            }
        }

        public IEntityTypeCollectionData EntityTypes => m_presenter.EntityTypes;

        public IEntityTypeCollectionData SelectableEntityTypes => m_presenter.SelectableEntityTypes;

        /// <summary>
        /// The entity types the text search looks for (the shown types when null).
        /// </summary>
        public IEntityTypeCollectionData SearchableEntityTypes { get; set; }

        public SearchProviderBase SearchProvider { get; set; }

        public List<Guid> ExcludedEntities
        {
            get { return m_presenter.ExcludedEntities; }
            set { m_presenter.ExcludedEntities = value; }
        }

        public List<ExternalSystemType> EntityOwnerTypes
        {
            get { return m_presenter.EntityOwnerTypes; }
            set { m_presenter.EntityOwnerTypes = value; }
        }

        public bool AllowSharedEntities
        {
            get { return m_presenter.AllowSharedEntities; }
            set { m_presenter.AllowSharedEntities = value; }
        }

        public bool AllowSynchronizedEntities
        {
            get { return m_presenter.AllowSynchronizedEntities; }
            set { m_presenter.AllowSynchronizedEntities = value; }
        }

        public bool AreOfflineEntitiesShown
        {
            get { return (bool)GetValue(AreOfflineEntitiesShownProperty); }
            set { SetValue(AreOfflineEntitiesShownProperty, value); }
        }

        public bool CanFilterOfflineEntities
        {
            get { return (bool)GetValue(CanFilterOfflineEntitiesProperty); }
            private set { SetValue(CanFilterOfflineEntitiesPropertyKey, value); }
        }

        public EntityBrowserSorting Sorting
        {
            get { return m_presenter.Sorting; }
            set { m_presenter.Sorting = value; }
        }

        public bool IsCustomFilterEnabled
        {
            get { return (bool)GetValue(IsCustomFilterEnabledProperty); }
            set { SetValue(IsCustomFilterEnabledProperty, value); }
        }

        /// <summary>
        /// Whether a double-click on an entity shows it in a tile (the multi-view browser's default: true).
        /// </summary>
        public bool ShowInTileOnDoubleClick
        {
            get { return (bool)GetValue(ShowInTileOnDoubleClickProperty); }
            set { SetValue(ShowInTileOnDoubleClickProperty, value); }
        }

        /// <summary>
        /// True while a text filter or a custom source restricts the items.
        /// </summary>
        public bool IsFiltered => m_presenter.IsFiltered;

        /// <summary>
        /// True once a refresh completed.
        /// </summary>
        public bool Refreshed { get; private set; }

        /// <summary>
        /// Whether the browser refreshes itself when it is loaded and when its view asks for it.
        /// </summary>
        public bool AutoUpdate { get; set; } = true;

        /// <summary>
        /// When true, Escape does not clear the filter.
        /// </summary>
        public bool CannotCancelFilter { get; set; }

        public bool CanShowMap { get; set; }

        public bool CanShowPartitions { get; set; }

        public bool ShowPartitions
        {
            get { return m_showPartitions; }
            set
            {
                if (m_showPartitions != value)
                {
                    m_showPartitions = value;
                    ShowPartitionsChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public bool IsInsideCombo { get; set; }

        public bool IsAdvancedSearchAvailable { get; set; }

        public bool AdvanceSearchAllowMultipleSelection { get; set; } = true;

        public bool CanConfigure { get; set; }

        public bool SupportsHierarchicalViews { get; set; } = true;

        public SelectionMode SelectionMode { get; set; } = SelectionMode.Single;

        /// <summary>
        /// Whether the search box takes the focus when the browser is shown.
        /// </summary>
        public bool IsSearchFocused { get; set; } = true;

        public bool IsSearchAllowed
        {
            get { return m_isSearchAllowed; }
            set
            {
                m_isSearchAllowed = value;
                m_searchBox.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Whether "no entity" may be selected.
        /// </summary>
        public bool IsEmptyGuidAllowed
        {
            get { return m_isEmptyGuidAllowed; }
            set
            {
                if (m_isEmptyGuidAllowed != value)
                {
                    m_isEmptyGuidAllowed = value;
                    IsEmptyGuidAllowedChnaged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Whether the items may be renamed in place.
        /// </summary>
        public bool IsEditable { get; set; }

        /// <summary>
        /// True when the user changed the selection since the last selection made by code.
        /// </summary>
        public bool IsUserSelectionChanged { get; private set; }

        #endregion

        #region Methods

        public void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
            Proxy = workspace?.Proxy;
            m_presenter.Initialize(workspace);
            if (m_presenter.Provider == null)
            {
                m_presenter.ViewType = ViewType;
            }

            UpdateItemsSource();
        }

        /// <summary>
        /// The provider of a view type, created and initialized on first use.
        /// </summary>
        public EntityBrowserProvider GetProvider(Type type)
        {
            type = type ?? typeof(EntityBrowserLogicalView);
            if (!m_presenter.Providers.TryGetValue(type, out var provider))
            {
                provider = (EntityBrowserProvider)Activator.CreateInstance(type);
                if (Workspace != null)
                {
                    provider.Initialize(Workspace, m_presenter);
                }

                m_presenter.Providers.Add(type, provider);
            }

            return provider;
        }

        /// <summary>
        /// Chooses the view: the hierarchical (logical) view when the browser supports it, else the flat view.
        /// </summary>
        public void AutoDetermineMode(Type preferredViewType = null)
        {
            ViewType = preferredViewType ?? (SupportsHierarchicalViews ? typeof(EntityBrowserLogicalView) : typeof(EntityBrowserFlatView));
        }

        /// <summary>
        /// Queries the items again and selects the given entities afterwards.
        /// </summary>
        public Task RefreshAsync(IEnumerable<BrowserItemContext> selection = null) => RefreshAsync(selection, true);

        /// <summary>
        /// Queries the items again and selects the given entities afterwards; <paramref name="isUserAction"/> tells the
        /// presenter whether the user asked for it.
        /// </summary>
        public async Task RefreshAsync(IEnumerable<BrowserItemContext> selection, bool isUserAction)
        {
            m_refreshCancellation?.Cancel();
            var cts = new CancellationTokenSource();
            m_refreshCancellation = cts;
            try
            {
                UpdateItemsSource();
                await m_presenter.RefreshAsync(isUserAction, selection, cts.Token);
                Refreshed = true;
                m_firstRefresh.TrySetResult(true);
                if (selection != null)
                {
                    await SelectEntitiesAsync(selection);
                }
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                if (ReferenceEquals(m_refreshCancellation, cts))
                {
                    m_refreshCancellation = null;
                }
            }
        }

        /// <summary>
        /// Waits (keeping the dispatcher running) until the first refresh completed; false when it did not within
        /// the query timeout.
        /// </summary>
        public bool WaitForFirstRefresh()
        {
            var task = m_firstRefresh.Task;
            if (task.IsCompleted)
            {
                return true;
            }

            if (!Dispatcher.CheckAccess())
            {
                return task.Wait(FirstRefreshTimeout);
            }

            var frame = new System.Windows.Threading.DispatcherFrame();
            var timer = new System.Windows.Threading.DispatcherTimer { Interval = FirstRefreshTimeout };
            timer.Tick += (s, e) => frame.Continue = false;
            task.ContinueWith(_ => frame.Continue = false, TaskScheduler.Default);
            timer.Start();
            System.Windows.Threading.Dispatcher.PushFrame(frame);
            timer.Stop();
            return task.IsCompleted;
        }

        /// <summary>
        /// Clears the selected value.
        /// </summary>
        public void ClearValue()
        {
            ClearSelection(raise: true);
        }

        /// <summary>
        /// Shows only the given entities.
        /// </summary>
        public void InsertEntities(IList<Guid> entityIds)
        {
            TaskEx.FireAndForget(InsertEntitiesAsync(entityIds));
        }

        public Task InsertEntitiesAsync(IList<Guid> entityIds)
        {
            m_presenter.DataSource = entityIds;
            return RefreshAsync();
        }

        /// <summary>
        /// Drops the filter, the selection and the checks, and empties the tree.
        /// </summary>
        public void Reset()
        {
            m_searchBox.Text = string.Empty;
            m_presenter.TextFilter = null;
            m_presenter.DataSource = null;
            ClearSelection(raise: false);
            m_presenter.ClearChecks();
            m_presenter.Clear();
            Refreshed = false;
        }

        /// <summary>
        /// Drops the text filter or the custom source and shows all items again.
        /// </summary>
        public void ClearFilter()
        {
            m_presenter.IsClearingFilter = true;
            try
            {
                m_searchBox.Text = string.Empty;
                m_presenter.TextFilter = null;
                m_presenter.DataSource = null;
            }
            finally
            {
                m_presenter.IsClearingFilter = false;
            }

            TaskEx.FireAndForget(RefreshAsync());
        }

        public void SearchFocus()
        {
            if (IsSearchAllowed)
            {
                m_searchBox.Focus();
                Keyboard.Focus(m_searchBox);
            }
        }

        /// <summary>
        /// Opens an editor of the name of the entity over its item (when the browser is editable); Enter renames
        /// the entity, Escape or leaving the editor cancels.
        /// </summary>
        public void StartRenameEntity(Guid entity)
        {
            var provider = Provider;
            if (!IsEditable || provider == null || !provider.TryGetValue(entity, out var items) || items.Count == 0)
            {
                return;
            }

            var item = items[0];
            if (item.Entity == null || !(m_tree.ItemContainerGenerator.ContainerFromItem(item) is TreeViewItem container))
            {
                return;
            }

            var editor = new TextBox { Text = item.Name, MinWidth = Math.Max(100.0, container.ActualWidth) };
            var popup = new System.Windows.Controls.Primitives.Popup
            {
                PlacementTarget = container,
                Placement = System.Windows.Controls.Primitives.PlacementMode.Relative,
                StaysOpen = false,
                Child = editor,
            };

            m_presenter.IsInEditMode = true;
            popup.Closed += (s, e) => m_presenter.IsInEditMode = false;
            editor.KeyDown += (s, e) =>
            {
                if (e.Key == Key.Enter)
                {
                    var name = editor.Text?.Trim();
                    if (!string.IsNullOrEmpty(name))
                    {
                        item.Entity.Name = name;
                        item.Name = name;
                    }

                    popup.IsOpen = false;
                    e.Handled = true;
                }
                else if (e.Key == Key.Escape)
                {
                    popup.IsOpen = false;
                    e.Handled = true;
                }
            };

            popup.IsOpen = true;
            editor.SelectAll();
            editor.Focus();
            Keyboard.Focus(editor);
        }

        /// <summary>
        /// Selects the entity; false when its item is not loaded yet (it is then looked for and selected later).
        /// </summary>
        public bool SelectEntity(Guid entity)
        {
            if (Provider != null && Provider.TryGetValue(entity, out var items) && items.Count > 0)
            {
                SelectItems(new[] { items[0] }, isUser: false);
                return true;
            }

            SelectEntity(new BrowserItemContext(entity));
            return false;
        }

        /// <summary>
        /// Queries the items again (fire and forget).
        /// </summary>
        public void Refresh()
        {
            TaskEx.FireAndForget(RefreshAsync());
        }

        /// <summary>
        /// Queries the items again, then selects the entity.
        /// </summary>
        public void Refresh(Guid entityToSelect)
        {
            TaskEx.FireAndForget(RefreshAsync(new[] { new BrowserItemContext(entityToSelect) }));
        }

        /// <summary>
        /// Queries the items again (fire and forget), then selects the given entities.
        /// </summary>
        public void Refresh(IEnumerable<BrowserItemContext> selection, bool isUserAction)
        {
            TaskEx.FireAndForget(RefreshAsync(selection, isUserAction));
        }

        public void ClearSelectedItems()
        {
            ClearSelection(raise: true);
        }

        /// <summary>
        /// Scrolls the selected item into view.
        /// </summary>
        public void ScrollIntoView()
        {
            var item = m_selectedItems.FirstOrDefault();
            if (item != null && m_tree.ItemContainerGenerator.ContainerFromItem(item) is TreeViewItem container)
            {
                container.BringIntoView();
            }
        }

        /// <summary>
        /// Selects the entity within the given partition; false when its item is not loaded yet (it is then looked for and selected later).
        /// </summary>
        public bool SelectEntity(Guid entity, Guid specificPartition)
        {
            bool loaded = Provider != null && Provider.TryGetValue(entity, out var items) && items.Count > 0;
            SelectEntity(new BrowserItemContext(entity, specificPartition, default(Guid)));
            return loaded;
        }

        public void SelectEntity(BrowserItemContext context)
        {
            SelectEntities(context == null ? Enumerable.Empty<BrowserItemContext>() : new[] { context });
        }

        public void SelectEntities(IEnumerable<BrowserItemContext> contexts)
        {
            TaskEx.FireAndForget(SelectEntitiesAsync(contexts));
        }

        public void SelectFirstEntity()
        {
            var first = GetVisibleItems().FirstOrDefault(i => i.IsSelectable);
            if (first != null)
            {
                SelectItems(new[] { first }, isUser: false);
            }
        }

        public void SelectNextEntity() => SelectRelative(+1);

        public void SelectPreviousEntity() => SelectRelative(-1);

        /// <summary>
        /// Scrolls to the entity, expanding its parents.
        /// </summary>
        public void EnsureVisible(Guid entity)
        {
            var provider = Provider;
            if (provider != null)
            {
                TaskEx.FireAndForget(provider.EnsureVisibleAsync(entity, Guid.Empty));
            }
        }

        /// <summary>
        /// Checks these entities (and keeps the excluded ones).
        /// </summary>
        public Task CheckItemsAsync(IEnumerable<Guid> checkedItems)
        {
            return m_presenter.SetCheckedItemsAsync(checkedItems?.ToList() ?? new List<Guid>(), m_presenter.ExcludedCheckedItems.ToList());
        }

        /// <summary>
        /// Keeps these entities unchecked below checked parents.
        /// </summary>
        public Task ExcludeCheckedItemsAsync(IEnumerable<Guid> excludedItems)
        {
            return m_presenter.SetCheckedItemsAsync(m_presenter.CheckedItems.ToList(), excludedItems?.ToList() ?? new List<Guid>());
        }

        public void BeginCheckItems(List<Guid> checkedItems)
        {
            TaskEx.FireAndForget(CheckItemsAsync(checkedItems));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_refreshCancellation?.Cancel();
                m_presenter.BeforeQueryLaunched -= OnPresenterBeforeQueryLaunched;
                m_presenter.ProviderChanged -= OnPresenterProviderChanged;
                Loaded -= OnLoaded;
                m_tree.ItemsSource = null;
            }

            base.Dispose(disposing);
        }

        protected override void OnPresenterQueryCompleted(object sender, EventArgs e)
        {
            base.OnPresenterQueryCompleted(sender, e);
            UpdateItemsSource();
            QueryCompleted?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnPresenterQueryLaunched(object sender, EventArgs e)
        {
            base.OnPresenterQueryLaunched(sender, e);
            UpdateItemsSource();
        }

        #endregion

        #region Private methods

        private async Task SelectEntitiesAsync(IEnumerable<BrowserItemContext> contexts)
        {
            var items = new List<BrowserItem>();
            var provider = Provider;
            foreach (var context in contexts.Where(c => c != null && c.EntityGuid != Guid.Empty))
            {
                if (provider == null)
                {
                    break;
                }

                if (!provider.TryGetValue(context.EntityGuid, out var candidates) || candidates.Count == 0)
                {
                    // The item may sit in a branch that is not loaded yet.
                    await provider.EnsureVisibleAsync(context.EntityGuid, context.SpecificPartition);
                    provider.TryGetValue(context.EntityGuid, out candidates);
                }

                var item = candidates?.FirstOrDefault(c => context.SpecificPartition == Guid.Empty || c.SpecificPartition == context.SpecificPartition)
                    ?? candidates?.FirstOrDefault();
                if (item != null)
                {
                    items.Add(item);
                }

                if (SelectionMode == SelectionMode.Single && items.Count > 0)
                {
                    break;
                }
            }

            SelectItems(items, isUser: false);
        }

        private void SelectItems(IList<BrowserItem> items, bool isUser)
        {
            m_isSelectingInternally = true;
            try
            {
                m_selectedItems.Clear();
                m_selectedItems.AddRange(items);
                var first = items.FirstOrDefault();
                if (first != null && m_tree.ItemContainerGenerator.ContainerFromItem(first) is TreeViewItem container)
                {
                    container.IsSelected = true;
                    container.BringIntoView();
                }
            }
            finally
            {
                m_isSelectingInternally = false;
            }

            IsUserSelectionChanged = isUser;
            if (items.Count == 0)
            {
                SelectionCleared?.Invoke(this, EventArgs.Empty);
            }

            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void ClearSelection(bool raise)
        {
            m_selectedItems.Clear();
            if (raise)
            {
                SelectionCleared?.Invoke(this, EventArgs.Empty);
                SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void SelectRelative(int step)
        {
            var visible = GetVisibleItems().Where(i => i.IsSelectable).ToList();
            if (visible.Count == 0)
            {
                return;
            }

            var index = m_selectedItems.Count > 0 ? visible.IndexOf(m_selectedItems[0]) : -1;
            var next = index < 0 ? (step > 0 ? 0 : visible.Count - 1) : Math.Max(0, Math.Min(visible.Count - 1, index + step));
            SelectItems(new[] { visible[next] }, isUser: true);
        }

        /// <summary>
        /// The items in the order the tree shows them (children of expanded items follow their parent).
        /// </summary>
        private IEnumerable<BrowserItem> GetVisibleItems()
        {
            if (!(m_tree.ItemsSource is System.Collections.IEnumerable roots))
            {
                yield break;
            }

            var stack = new Stack<BrowserItem>(roots.OfType<BrowserItem>().Reverse());
            while (stack.Count > 0)
            {
                var item = stack.Pop();
                if (item.IsEmpty)
                {
                    continue;
                }

                yield return item;
                if (item.IsExpanded)
                {
                    foreach (var child in item.VisibleChildren.OfType<BrowserItem>().Reverse())
                    {
                        stack.Push(child);
                    }
                }
            }
        }

        /// <summary>
        /// The tree shows the root items of the view (the view holds every loaded item, children included) that
        /// pass the presenter's filter.
        /// </summary>
        private void UpdateItemsSource()
        {
            var items = m_presenter.Provider?.Items;
            if (items == null)
            {
                m_tree.ItemsSource = null;
                return;
            }

            var view = new ListCollectionView(items as System.Collections.IList ?? items.ToList())
            {
                Filter = o => o is BrowserItem item && item.Parent == null && m_presenter.FilterEntity(o),
            };
            m_tree.ItemsSource = view;
        }

        private static DataTemplate CreateItemTemplate()
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);

            var image = new FrameworkElementFactory(typeof(Image));
            image.SetBinding(Image.SourceProperty, new Binding(nameof(EntityItem.Icon)));
            image.SetValue(FrameworkElement.WidthProperty, 16.0);
            image.SetValue(FrameworkElement.HeightProperty, 16.0);
            panel.AppendChild(image);

            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding(nameof(EntityItem.Name)));
            text.SetBinding(FrameworkElement.ToolTipProperty, new Binding(nameof(BrowserItem.ToolTipText)));
            text.SetValue(FrameworkElement.MarginProperty, new Thickness(4, 0, 0, 0));
            panel.AppendChild(text);

            return new HierarchicalDataTemplate(typeof(BrowserItem))
            {
                ItemsSource = new Binding(nameof(BrowserItem.VisibleChildren)),
                VisualTree = panel,
            };
        }

        private static Style CreateItemContainerStyle()
        {
            var style = new Style(typeof(TreeViewItem));
            style.Setters.Add(new Setter(TreeViewItem.IsExpandedProperty, new Binding(nameof(BrowserItem.IsExpanded)) { Mode = BindingMode.TwoWay }));
            return style;
        }

        private void OnTreeSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (m_isSelectingInternally)
            {
                return;
            }

            if (e.NewValue is BrowserItem item && !item.IsEmpty)
            {
                if (item.IsSelectable)
                {
                    var preview = new CancelEventArgs();
                    PreviewSelectionChanged?.Invoke(this, preview);
                    if (preview.Cancel)
                    {
                        // The tree goes back to the item selected before.
                        SelectItems(m_selectedItems.ToList(), isUser: false);
                        return;
                    }

                    SelectItems(new[] { item }, isUser: true);
                }
            }
            else if (IsEmptyGuidAllowed)
            {
                ClearSelection(raise: true);
            }
        }

        private void OnTreePreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if ((e.OriginalSource as FrameworkElement)?.DataContext is BrowserItem item && !item.IsEmpty)
            {
                EntityItemClicked?.Invoke(this, new EventArgs<Guid>(item.Guid));
            }
        }

        private void OnTreeMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if ((e.OriginalSource as FrameworkElement)?.DataContext is BrowserItem item && !item.IsEmpty)
            {
                var args = new ItemDoubleClickEventArgs(item);
                ItemDoubleClick?.Invoke(this, args);
                e.Handled = args.Handled;
            }
        }

        private void OnTreeKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape && IsInsideCombo)
            {
                CloseRequested?.Invoke(this, EventArgs.Empty);
                e.Handled = true;
            }
        }

        private void OnSearchBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                m_presenter.TextFilter = string.IsNullOrWhiteSpace(m_searchBox.Text) ? null : m_searchBox.Text.Trim();
                TaskEx.FireAndForget(RefreshAsync());
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                if (IsFiltered && !CannotCancelFilter)
                {
                    ClearFilter();
                }
                else if (IsInsideCombo)
                {
                    CloseRequested?.Invoke(this, EventArgs.Empty);
                }

                e.Handled = true;
            }
        }

        private void OnTreePreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_dragStart = e.GetPosition(m_tree);
        }

        /// <summary>
        /// Dragging the selected items starts when the view supports it and the mouse moved far enough.
        /// </summary>
        private void OnTreePreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed || m_dragStart == null || Provider?.SupportsDragDrop != true || m_selectedItems.Count == 0)
            {
                return;
            }

            var offset = e.GetPosition(m_tree) - m_dragStart.Value;
            if (Math.Abs(offset.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(offset.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }

            m_dragStart = null;
            object payload = m_selectedItems.ToList();
            var beforeDrag = BeforeDrag;
            if (beforeDrag != null)
            {
                payload = beforeDrag(payload, out var cancel);
                if (cancel)
                {
                    return;
                }
            }

            var dragged = payload is BrowserItem single ? new List<BrowserItem> { single } : payload as List<BrowserItem>;
            if (dragged == null || dragged.Count == 0)
            {
                return;
            }

            var data = new DataObject(typeof(List<BrowserItem>), dragged);
            DragDrop.DoDragDrop(m_tree, data, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link);
        }

        private static List<BrowserItem> GetDraggedItems(DragEventArgs e)
        {
            return e.Data.GetData(typeof(List<BrowserItem>)) as List<BrowserItem>;
        }

        private static BrowserItem GetDropDestination(DragEventArgs e)
        {
            return (e.OriginalSource as FrameworkElement)?.DataContext as BrowserItem;
        }

        private void OnTreeDragEnter(object sender, DragEventArgs e)
        {
            var items = GetDraggedItems(e);
            if (items == null)
            {
                e.Effects = DragDropEffects.None;
            }
            else
            {
                var args = new EntityDragEnterEventArgs(items, GetDropDestination(e), e.KeyStates);
                EntityDragEnter?.Invoke(this, args);
                e.Effects = args.Effects;
            }

            e.Handled = true;
        }

        private void OnTreeDragOver(object sender, DragEventArgs e)
        {
            var items = GetDraggedItems(e);
            if (items == null)
            {
                e.Effects = DragDropEffects.None;
            }
            else
            {
                var args = new EntityDragOverEventArgs(items, GetDropDestination(e), e.KeyStates);
                EntityDragOver?.Invoke(this, args);
                e.Effects = args.Effects;
            }

            e.Handled = true;
        }

        private void OnTreeDragLeave(object sender, DragEventArgs e)
        {
            EntityDragLeave?.Invoke(this, EventArgs.Empty);
        }

        private void OnTreeDrop(object sender, DragEventArgs e)
        {
            var items = GetDraggedItems(e);
            if (items != null)
            {
                var args = new EntityDroppedEventArgs(items, GetDropDestination(e), e.KeyStates);
                EntityDropped?.Invoke(this, args);
                e.Effects = args.Effects;
                e.Handled = true;
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (AutoUpdate && !Refreshed && m_presenter.IsInitialized)
            {
                TaskEx.FireAndForget(RefreshAsync());
            }

            if (IsSearchFocused)
            {
                SearchFocus();
            }
        }

        private void OnPresenterBeforeQueryLaunched(object sender, BeforeQueryLaunchedEventArgs e)
        {
            BeforeQueryLaunched?.Invoke(this, e);
            if (m_presenter.IsTextFiltered)
            {
                BeforeSearchQueryLaunched?.Invoke(this, e);
            }
        }

        private void OnPresenterProviderChanged(object sender, EventArgs e)
        {
            CanFilterOfflineEntities = m_presenter.CanFilterOfflineEntities;
            UpdateItemsSource();
            ClearSelection(raise: false);
            if (AutoUpdate && IsLoaded && m_presenter.IsInitialized)
            {
                TaskEx.FireAndForget(RefreshAsync());
            }
        }

        private static void OnViewTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is EntityBrowser browser)
            {
                browser.m_presenter.ViewType = (Type)e.NewValue;
            }
        }

        private static void OnAreOfflineEntitiesShownPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is EntityBrowser browser)
            {
                browser.m_presenter.AreOfflineEntitiesShown = (bool)e.NewValue;
                browser.m_presenter.RefreshView();
            }
        }

        #endregion
    }
}
