/*
 * Hosts a grid of Tile controls and keeps it in step with a tile layout, its unpacked sub-layout,
 * viewer plugins, drag-and-drop and tile expansion. Initialize wires the workspace proxy, the
 * monitor context, the "Tile" command menu and the plugins, creates one pooled tile, and lays out
 * any Layout already set. Setting Layout subscribes to the layout's events and runs PerformLayout.
 * That picks the unpacked layout when there is one, sizes the tile list to the pattern, arranges
 * the tiles in the grid, and queues per-tile content at Background priority; the queued action
 * clears IsApplyingLayout. Expanding a tile makes it span the whole grid, optionally animated by a
 * shared shadow storyboard, and Dispose unsubscribes everything and returns the tiles to the pool.
 */
namespace Lantedor.Synergis.Tiles
{
    #region Using Directives

    
    using Lantedor.Epsilon.Common.Interfaces;
    using Lantedor.Epsilon.Common.Interfaces.Commands;
    using Lantedor.Epsilon.Common.Interfaces.Monitors;
    using Lantedor.Epsilon.Common.Interfaces.SharedComponents;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Platform.Windows.Controls.Overlay;
    using Lantedor.Sentinel.Common.Interfaces.Pages;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.Components;
    using Lantedor.Synergis.Common.Interfaces.Contents;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
    using Lantedor.Synergis.Common.Interfaces.Services;
    using Lantedor.Synergis.Common.Interfaces.Tiles;
    using Lantedor.Synergis.Tiles.Contents;
    using Lantedor.Synergis.Tiles.Controls;
    using Lantedor.Synergis.Tiles.Helpers;
    using Lantedor.Synergis.Windows.Data.FeatureManager;
    using Lantedor.Windows.Controls;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;
    using System.Windows.Shell;
    using System.Windows.Threading;
    using Lantedor.Workspace.Commands;
    using Lantedor.Workspace.SharedComponents;
    using Lantedor.Windows.Data;

    #endregion

    /// <summary>
    /// The main container for <see cref="Tile"/>s.
    /// </summary>
    public sealed partial class TileCanvas : UserControl, IDisposable
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the layout that is currently drawn on canvas.
        /// </summary>
        public ITileLayout DisplayedLayout
        {
            // This is the layout actually drawn, which is UnpackedLayout rather than Layout while
            // unpacked; setting it moves the SelectedState listener through
            // OnDisplayedLayoutChanged.
            get { return (ITileLayout)GetValue(DisplayedLayoutProperty); }
            set { SetValue(DisplayedLayoutProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether animations are played when a tile is expanded/collapsed.
        /// </summary>
        public bool EnableAnimations { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="Tile"/> that is expanded.
        /// </summary>
        public Tile ExpandedTile
        {
            // Setting this runs Expand and then raises ExpandedTileChanged through the property
            // callback; OnTileIsExpandedChanged is the usual writer.
            get { return (Tile)GetValue(ExpandedTileProperty); }
            set { SetValue(ExpandedTileProperty, value); }
        }

        /// <summary>
        /// Gets a value indicating whether the plugins will be forced  to in-process only execution. Must be set
        /// at creation.
        /// </summary>
        public bool ForceInProcess
        {
            get { return m_forceInProcess; }

            set
            {
                // m_isInitialized becomes true at the end of Initialize, and CreateTile copies
                // this flag into a tile only when creating it, so a later change could not reach
                // tiles that already exist.
                if (m_isInitialized == true)
                {
                    throw new NotSupportedException("Cannot modify the InProcess mode because the tile is already initialized");
                }

                m_forceInProcess = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the drag over is active.
        /// </summary>
        public bool IsDraggingOver
        {
            // Set to true by OnDragEnter when it accepts or flags data, and reset by OnDragLeave
            // and at the end of OnDrop.
            get { return (bool)GetValue(IsDraggingOverPropertyKey.DependencyProperty); }
            private set { SetValue(IsDraggingOverPropertyKey, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="ITileLayout"/>.
        /// </summary>
        public ITileLayout Layout
        {
            // Layout is the source layout; changing it unsubscribes from the old one, subscribes
            // to the new one and runs OnLayoutChanged.
            get { return (ITileLayout)GetValue(LayoutProperty); }
            set { SetValue(LayoutProperty, value); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is applying the layout.
        /// </summary>
        public bool IsApplyingLayout
        {
            // True from the start of PerformLayout(bool) until the deferred action runs; the value
            // is mirrored into m_canvasContext by OnIsApplyingLayoutChanged.
            get { return (bool)GetValue(IsApplyingLayoutPropertyKey.DependencyProperty); }
            private set { SetValue(IsApplyingLayoutPropertyKey, value); }
        }

        /// <summary>
        /// Gets the currently selected state.
        /// </summary>
        public ITileState SelectedState
        {
            // Also null while PerformLayout(ITileLayout) rearranges tiles, because that method
            // clears DisplayedLayout before it sets it again.
            get { return DisplayedLayout != null ? DisplayedLayout.SelectedState : null; }
        }

        /// <summary>
        /// Gets the list of <see cref="Tile"/>s.
        /// </summary>
        public IList<Tile> Tiles
        {
            // The wrapper is read-only for callers but is a view over the live m_tiles list, so
            // later swaps and additions show through it.
            get { return new ReadOnlyCollection<Tile>(m_tiles); }
        }

        /// <summary>
        /// Gets the workspace of this canvas.
        /// </summary>
        public IWorkspace Workspace
        {
            // Assigned once by Initialize; until then PerformLayout(ITileLayout) returns at its
            // Workspace check.
            get;
            private set;
        }

        internal bool IsDisposed
        {
            // Set by Dispose(true) so a second Dispose call does nothing.
            get;
            private set;
        }

        #region Unpacked Content properties

        /// <summary>
        /// Routes to the current Layout; with no Layout a read gives null and a write is dropped.
        /// </summary>
        private ITileContentGroup UnpackedContentGroup
        {
            get { return Layout != null ? Layout.UnpackedContentGroup : null; }
            set
            {
                if (Layout != null)
                {
                    Layout.UnpackedContentGroup = value;
                }
            }
        }

        private ITileLayout UnpackedLayout
        {
            // A non-null value means the canvas is unpacked: PerformLayout draws this layout, tile
            // swaps are ignored and ModifyPattern is disabled.
            get { return Layout != null ? Layout.UnpackedLayout : null; }
        }

        #endregion

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the layout changed.
        /// </summary>
        public event EventHandler LayoutChanged;

        /// <summary>
        /// Occurs when the expanded tile changed.
        /// </summary>
        public event EventHandler ExpandedTileChanged;

        #endregion

        #region Private Constants

        /// <summary>
        /// Space left around an expanded tile; it is subtracted from the fitted dimension in the
        /// aspect-ratio margin math.
        /// </summary>
        private const double ExpansionOffset = 0;
        /// <summary>
        /// Duration in milliseconds shared by the tile margin animation and the shadow opacity
        /// animation.
        /// </summary>
        private const double ExpansionTimeSpan = 150;
        /// <summary>
        /// Final shadow opacity; OnShadowLeftButtonUp compares against this exact value to tell
        /// that an expansion has finished.
        /// </summary>
        private const double ExpansionShadowOpacity = 0.8;

        #endregion

        #region Private Variables

        /// <summary>
        /// List of currently opened tiles.
        /// </summary>
        private readonly List<Tile> m_tiles = new List<Tile>();

        /// <summary>
        /// List of plugins.
        /// </summary>
        private readonly ObservableCollection<ITileViewerView> m_plugins = new ObservableCollection<ITileViewerView>();

        /// <summary>
        /// Shared state object published to the monitor context under "canvas" and kept current
        /// with the displayed layout, selected state, IsApplyingLayout and IsCollapsing.
        /// </summary>
        private readonly TileCanvasContext m_canvasContext = new TileCanvasContext();

        /// <summary>
        /// Taken from the workspace in Initialize; it supplies the LoggedOff event and the logon
        /// state used by the ModifyPattern check.
        /// </summary>
        private IDatastoreProxy m_proxy;

        /// <summary>
        /// The tile last recorded as expanded by OnTileIsExpandedChanged, so that it can be
        /// collapsed when another tile expands.
        /// </summary>
        private Tile m_expandedTile;

        /// <summary>
        /// Set at the end of Initialize and checked by the ForceInProcess setter.
        /// </summary>
        private bool m_isInitialized;

        private bool m_forceInProcess;

        /// <summary>
        /// Fetched from the workspace shared components each time ModifyPattern runs.
        /// </summary>
        private PatternPopup m_patternPopup;

        /// <summary>
        /// The pending Background operation queued by DeferApplyLayout; a newer request aborts it
        /// if it has not completed.
        /// </summary>
        private DispatcherOperation m_latestOperation;

        /// <summary>
        /// Environment.TickCount, in milliseconds, taken when the last expand or collapse
        /// storyboard completed; used to ignore shadow clicks that come too soon after.
        /// </summary>
        private int m_lastAnimationTick;

        /// <summary>
        /// The grid row the selected tile held before ExpandSelectedTile spanned it;
        /// ClearExpandEffect restores it and GetFakeTilePositionMargin uses it.
        /// </summary>
        private int m_selectedTileRow;

        /// <summary>
        /// The grid column paired with m_selectedTileRow.
        /// </summary>
        private int m_selectedTileColumn;

        /// <summary>
        /// The tile under the expand effect; it is non-null from ExpandSelectedTile until
        /// ClearExpandEffect resets it.
        /// </summary>
        private Tile m_selectedTile;

        /// <summary>
        /// Margin animation whose target is reassigned to the selected tile on each run.
        /// </summary>
        private readonly ThicknessAnimation m_tileAnimation;

        /// <summary>
        /// Opacity animation whose target is fixed to m_shadow in the constructor.
        /// </summary>
        private readonly DoubleAnimation m_shadowAnimation;

        /// <summary>
        /// Runs both animations together; its Completed handler finishes both expansion and
        /// collapse.
        /// </summary>
        private readonly Storyboard m_expansionStoryboard;

        /// <summary>
        /// Created lazily by the first puzzle command and then kept in the main grid.
        /// </summary>
        private PuzzleControl m_puzzle;

        #endregion

        #region Dependency Properties

        /// <summary>
        /// Private, so only this control can assign the displayed layout.
        /// </summary>
        private static readonly DependencyProperty DisplayedLayoutProperty =
            DependencyProperty.Register("DisplayedLayout", typeof(ITileLayout), typeof(TileCanvas),
                new PropertyMetadata(null, OnPropertyDisplayedLayoutChanged));

        /// <summary>
        /// Identifies the <see cref="ExpandedTile"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ExpandedTileProperty =
            DependencyProperty.Register("ExpandedTile", typeof(Tile), typeof(TileCanvas),
                new PropertyMetadata(null, OnPropertyExpandedTileChanged));

        /// <summary>
        /// The key stays private so only the private setter can write the value; readers use its
        /// DependencyProperty.
        /// </summary>
        private static readonly DependencyPropertyKey IsDraggingOverPropertyKey =
            DependencyProperty.RegisterReadOnly("IsDraggingOver", typeof(bool), typeof(TileCanvas),
                new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="Layout"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LayoutProperty =
            DependencyProperty.Register("Layout", typeof(ITileLayout), typeof(TileCanvas),
                new PropertyMetadata(null, OnPropertyLayoutChanged));

        /// <summary>
        /// The change callback copies each new value into m_canvasContext.
        /// </summary>
        private static readonly DependencyPropertyKey IsApplyingLayoutPropertyKey =
            DependencyProperty.RegisterReadOnly("IsApplyingLayout", typeof(bool), typeof(TileCanvas),
                new PropertyMetadata(false, OnPropertyIsApplyingLayoutChanged));

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TileCanvas"/> class.
        /// </summary>
        public TileCanvas()
        {
            // Must run first, because the rest of the constructor uses m_shadow, m_mainGrid and
            // m_glassEffect from the XAML.
            InitializeComponent();

            // Animations are off until a caller enables them, so expansion and collapse are
            // immediate by default.
            EnableAnimations = false;

            // Listen for collection change event for right and bottom
            m_plugins.CollectionChanged += OnCollectionPluginsCollectionChanged;

            // The animation objects are always built here, so the animated branches of
            // ExpandSelectedTile and CollapseSelectedTile can run whenever EnableAnimations is
            // turned on later.
            if (m_expansionStoryboard == null)
            {
                // One 150 ms duration shared by both animations, so the tile and the shadow finish
                // together.
                var time = new Duration(TimeSpan.FromMilliseconds(ExpansionTimeSpan));

                m_tileAnimation = new ThicknessAnimation();
                m_tileAnimation.Duration = time;
                // FillBehavior.Stop makes the animated margin revert when the storyboard ends,
                // which is why OnExpansionCompleted writes the final Margin itself.
                m_tileAnimation.FillBehavior = FillBehavior.Stop;
                // Only the target property is fixed here; the target element is set before each
                // run because the selected tile changes.
                Storyboard.SetTargetProperty(m_tileAnimation, new PropertyPath(MarginProperty));
                Timeline.SetDesiredFrameRate(m_tileAnimation, FrameRateHelper.DesiredFrameRate);

                m_shadowAnimation = new DoubleAnimation();
                m_shadowAnimation.Duration = time;
                m_shadowAnimation.FillBehavior = FillBehavior.Stop;
                Timeline.SetDesiredFrameRate(m_shadowAnimation, FrameRateHelper.DesiredFrameRate);
                // The shadow element never changes, so its target is set once here.
                Storyboard.SetTarget(m_shadowAnimation, m_shadow);
                Storyboard.SetTargetProperty(m_shadowAnimation, new PropertyPath(OpacityProperty));

                m_expansionStoryboard = new Storyboard();
                m_expansionStoryboard.Children.Add(m_tileAnimation);
                m_expansionStoryboard.Children.Add(m_shadowAnimation);
                // One handler finishes both directions and decides which by whether ExpandedTile
                // is null.
                m_expansionStoryboard.Completed += OnExpansionCompleted;
            }

            // In compact mode the background is made transparent and the glass effect is hidden.
            if (Lantedor.Synergis.Windows.Data.FeatureManager.FeatureAvailabilityManager.IsSecurityCenterCompact == true)
            {
                m_mainGrid.Background = Brushes.Transparent;
                m_glassEffect.Visibility = Visibility.Collapsed;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes the tile canvas.
        /// </summary>
        /// <param name="workspace">The workspace this tile belongs to.</param>
        /// <param name="monitor">The monitor this tile belongs to.</param>
        public void Initialize(IWorkspace workspace, IMonitor monitor)
        {
            // The workspace is required; the monitor may be null, in which case RegisterContext
            // does nothing.
            if (workspace == null)
            {
                throw new ArgumentNullException();
            }

            Workspace = workspace;
            // The proxy may be null; SubscribeProxy and UnsubscribeProxy both skip a null proxy.
            m_proxy = workspace.Proxy;

            // These steps all need Workspace already set: the command menu and plugin builders
            // come from it, and the first tile is initialized with it.
            SubscribeProxy();
            RegisterContext(monitor);
            RegisterCommands();
            LoadPlugins();

            // The first tile exists before any layout is drawn, so m_tiles is never empty after
            // Initialize.
            CreateFirstTile();

            m_topToolbar.Initialize(workspace);


            // A Layout assigned before Initialize was laid out while Workspace was null, so
            // PerformLayout(ITileLayout) returned early; it is laid out again here with Workspace
            // set.
            if (Layout != null)
            {
                PerformLayout(false);
            }
            // From here on the ForceInProcess setter throws.
            m_isInitialized = true;
        }

        #endregion

        #region Private Methods

        #region Event management

        private void SubscribeProxy()
        {
            if (m_proxy != null)
            {
                // LoggedOff clears plugins on tiles showing online or empty content; see
                // OnProxyLoggedOff.
                m_proxy.LoggedOff += OnProxyLoggedOff;
            }
        }

        private void UnsubscribeProxy()
        {
            if (m_proxy != null)
            {
                m_proxy.LoggedOff -= OnProxyLoggedOff;
            }
        }

        /// <summary>
        /// Callers pass the layout cast to TileLayout, so a layout of another ITileLayout type gets
        /// no subscriptions.
        /// </summary>
        private void SubscribeLayout(TileLayout layout)
        {
            if (layout != null)
            {
                layout.PatternChanged += OnLayoutPatternChanged;
                layout.SwapTile += OnLayoutSwapTile;
                layout.Packed += OnLayoutPacked;
                layout.Unpacked += OnLayoutUnpacked;
                layout.UpdateLayout += OnLayoutUpdateLayout;
                layout.ModifyPatternCanExecute += OnCommandModifyPatternCanExecute;
                layout.ModifyPatternExecute += OnCommandModifyPatternExecute;
                layout.PuzzleMoiExecute += OnCommandPuzzleMoiExecute;

                if(Workspace != null)
                {
                    // Re-evaluates ModifyPattern for the new layout; before Initialize there is no
                    // Workspace and this is skipped.
                    Workspace.CommandManager.InvalidateCommand(WorkspaceCommands.ModifyPattern, layout);
                }
            }
        }

        /// <summary>
        /// Must detach exactly the eight handlers SubscribeLayout attached, or an old layout would
        /// keep driving this canvas.
        /// </summary>
        private void UnsubscribeLayout(TileLayout layout)
        {
            if (layout != null)
            {
                layout.PatternChanged -= OnLayoutPatternChanged;
                layout.SwapTile -= OnLayoutSwapTile;
                layout.Packed -= OnLayoutPacked;
                layout.Unpacked -= OnLayoutUnpacked;
                layout.UpdateLayout -= OnLayoutUpdateLayout;
                layout.ModifyPatternCanExecute -= OnCommandModifyPatternCanExecute;
                layout.ModifyPatternExecute -= OnCommandModifyPatternExecute;
                layout.PuzzleMoiExecute -= OnCommandPuzzleMoiExecute;
            }
        }

        #endregion

        #region Canvas and plugins initialization

        private void CreateFirstTile()
        {
            // We keep the first tile alive at all cases... since it will likely be useful...
            var firstTile = CreateTile();
            // Only this first tile loads its plugins here; tiles made later by PerformLayout are
            // only created and pooled.
            firstTile.EnsurePluginsLoaded();

            // Registering with TilePool is undone in Dispose by TilePool.Remove(m_tiles).
            TilePool.Add(firstTile);
        }

        /// <summary>
        /// Each tile gets ForceInProcess before Initialize and is added to m_tiles and m_grid. Its
        /// index in m_tiles is the tile id the pattern uses, and tiles leave the list only in
        /// Dispose.
        /// </summary>
        private Tile CreateTile()
        {
            var newTile = new Tile();
            newTile.ForceInProcess = m_forceInProcess;
            newTile.Initialize(Workspace);

            m_tiles.Add(newTile);

            newTile.Visibility = Visibility.Visible;
            m_grid.Children.Add(newTile);

            return newTile;
        }

        private void RegisterCommands()
        {
            // The menu is added by name and then looked up by the same name; a null lookup skips
            // the nine command registrations.
            Workspace.CommandManager.Menus.Add("Tile");
            ICommandMenu tile = Workspace.CommandManager.Menus["Tile"];
            if (tile != null)
            {
                tile.AddCommand(WorkspaceCommands.ToggleExpandTile);
                tile.AddCommand(WorkspaceCommands.ToggleFullscreenTile);
                tile.AddCommand(WorkspaceCommands.ToggleTracking);
                tile.AddCommand(WorkspaceCommands.TogglePack);
                tile.AddCommand(WorkspaceCommands.ClearTile);
                tile.AddCommand(WorkspaceCommands.NavigateBackTile);
                tile.AddCommand(WorkspaceCommands.NavigateForwardTile);
                tile.AddCommand(WorkspaceCommands.NavigateHomeTile);
                tile.AddCommand(WorkspaceCommands.ReloadTile);
            }
        }

        private void LoadPlugins()
        {
            // Builders come from the TileViewBuilder component list, filtered to ITileCanvasViewer
            // and sorted by ascending Priority, so views are added in that order.
            var builders = Workspace.Components[Lantedor.Synergis.Common.Interfaces.Components.Components.TileViewBuilder].OfType<ITileCanvasViewer>().OrderBy(c => c.Priority);

            foreach (ITileCanvasViewer builder in builders)
            {
                var view = builder.CreateView();
                // A builder that returns no view is skipped.
                if (view != null)
                {
                    if (view.ContentInfoViewer != null)
                    {
                        m_topToolbar.ContentInfoViewers.Add(view.ContentInfoViewer);
                    }
                    // Adding to m_plugins also places the view in m_gridPlugin through
                    // OnCollectionPluginsCollectionChanged.
                    m_plugins.Add(view);
                }
            }
        }

        #endregion

        #region Connection

        /// <summary>
        /// Shows the waiting indicator only when some state of Layout has content, then disconnects
        /// every tile; ReconnectTiles reverses both.
        /// </summary>
        private void DisconnectTiles()
        {
            if (Layout != null)
            {
                foreach (ITileState state in Layout.States)
                {
                    if (state.Content != null)
                    {
                        // One state with content is enough, so the loop stops at the first one.
                        m_waiting.Visibility = Visibility.Visible;
                        break;
                    }
                }
            }

            foreach (Tile tile in m_tiles)
            {
                tile.Disconnect();
            }
        }

        /// <summary>
        /// Runs from the deferred layout action and from the non-canvas branch of
        /// PerformLayout(bool), and both hide the waiting indicator.
        /// </summary>
        private void ReconnectTiles()
        {
            foreach (Tile tile in m_tiles)
            {
                tile.Connect();
            }

            m_waiting.Visibility = Visibility.Collapsed;
        }

        #endregion

        /// <summary>
        /// Only the latest request is applied: a still-pending earlier operation is aborted first.
        /// For example, two layout changes in a row queue one action, abort it, and let only the
        /// second run.
        /// </summary>
        private void DeferApplyLayout(ITileLayout layout, bool repositionTiles)
        {
            //Ensures thread safety
            if (m_latestOperation != null &&
                m_latestOperation.Status != DispatcherOperationStatus.Completed)
            {
                // Aborting a pending operation means its ReconnectTiles and IsApplyingLayout reset
                // do not run either; the new action takes them over.
                m_latestOperation.Abort();
                m_latestOperation = null;
            }

            // The order matters: content goes to the tiles first, then they reconnect (hiding the
            // waiting indicator), then the busy flags clear, and overlays are repositioned last
            // against the final layout.
            Action action = () =>
            {
                ApplyLayout(layout);
                ReconnectTiles();
                IsApplyingLayout = false;
                m_canvasContext.IsCollapsing = false;

                if (repositionTiles == true)
                {
                    RepositionTiles();
                }
            };

            // Background priority runs after input and rendering work, so the grid arrangement
            // from PerformLayout is drawn before content is applied.
            m_latestOperation = Dispatcher.BeginInvoke(action, DispatcherPriority.Background);
        }

        /// <summary>
        /// Called when ExpandedTile changes; with no DisplayedLayout, as during
        /// PerformLayout(ITileLayout), it does nothing.
        /// </summary>
        private void Expand()
        {
            if (DisplayedLayout == null)
            {
                return;
            }

            if (ExpandedTile != null)
            {
                //Expand the newly expanded tile.
                m_selectedTile = ExpandedTile;
                // ExpandSelectedTile records the tile's row and column before the grid values
                // below overwrite them.
                ExpandSelectedTile();

                //Bring to front the new expanded tile.
                foreach (var item in m_grid.Children)
                {
                    Tile tile = item as Tile;
                    if (tile != null)
                    {
                        // Every tile is hidden, the expanded one included, and only the expanded
                        // tile is shown again below.
                        tile.Visibility = Visibility.Collapsed;
                    }
                }

                // The expanded tile spans the full grid, so the later row and column counts
                // reflect the current pattern.
                ExpandedTile.SetValue(Grid.ColumnProperty, 0);
                ExpandedTile.SetValue(Grid.RowProperty, 0);
                ExpandedTile.SetValue(Grid.ColumnSpanProperty, m_grid.ColumnDefinitions.Count);
                ExpandedTile.SetValue(Grid.RowSpanProperty, m_grid.RowDefinitions.Count);
                ExpandedTile.Visibility = Visibility.Visible;
            }
            else
            {
                //Collapse the selected tile
                CollapseSelectedTile();

                //No expanded Tile, we just display the whole thing.
                if (EnableAnimations == false)
                {
                    foreach (var item in m_grid.Children)
                    {
                        Tile tile = item as Tile;
                        if (tile != null)
                        {
                            tile.Visibility = Visibility.Visible;
                        }
                    }
                    // IsCollapsing stays true until the deferred action of the layout started
                    // next.
                    m_canvasContext.IsCollapsing = true;
                    PerformLayout(true);
                }
            }
        }

        /// <summary>
        /// Returns the first format, in the data object's own order, whose registered type passes
        /// one of the six checks below; null if none does. Null data throws.
        /// </summary>
        private string GetDraggableFormat(IDataObject data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            string[] formats = data.GetFormats();
            foreach (string format in formats)
            {
                try
                {
                    // Format names that TypeStore does not know give null and are skipped.
                    Type formatType = TypeStore.Instance.Get(format);
                    if (formatType == null)
                    {
                        continue;
                    }

                    // Tile Content
                    if (formatType.IsImplementationOf(typeof(IMultiTileContent)))
                    {
                        return format;
                    }

                    // List<ITileContentGroup>
                    if (formatType == typeof(List<ITileContentGroup>))
                    {
                        return format;
                    }

                    // List<IDataObject>
                    if (formatType == typeof(List<IDataObject>))
                    {
                        return format;
                    }

                    // Concrete Tile Content
                    if (formatType.IsImplementationOf(typeof(ITileContentGroup)))
                    {
                        return format;
                    }

                    // Guid
                    if (formatType == typeof(Guid))
                    {
                        return format;
                    }

                    // String
                    if (formatType == typeof(string))
                    {
                        return format;
                    }
                }
                catch (Exception ex)
                {
                    // A failure on one format is shown to the user and the loop goes on to the
                    // next format.
                    EmoMessageBox.ShowException(ex);
                }
            }

            return null;
        }

        /// <summary>
        /// The only test is non-null; every non-null group counts as supported.
        /// </summary>
        private static bool IsContentSupported(ITileContentGroup group)
        {
            return group != null;
        }

        /// <summary>
        /// True when any content in the group is video file content or sequential playback file
        /// content whose file is password protected; a null group gives false.
        /// </summary>
        public static bool HasPasswordProtectedFile(ITileContentGroup group)
        {
            if (group == null)
            {
                return false;
            }

            foreach (ITileContent content in group.Contents)
            {
                IVideoFileContent file = content as IVideoFileContent;
                if (file != null && file.VideoFile != null && file.VideoFile.IsPasswordProtected)
                {
                    return true;
                }

                ISequentialPlaybackFileContent seqFile = content as ISequentialPlaybackFileContent;
                if (seqFile != null && seqFile.VideoFile != null && seqFile.VideoFile.IsPasswordProtected)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds one plugin context from the displayed layout, selected state and group, then
        /// updates each plugin; a failing plugin is reported and the rest are still updated.
        /// </summary>
        private void ApplyContent(ITileContentGroup contentGroup)
        {
            // Called right after PerformLayout(ITileLayout), so DisplayedLayout here is the newly
            // drawn layout.
            var context = new TilePluginContext(DisplayedLayout, SelectedState, contentGroup, null);

            foreach (ITileViewerView pluginView in m_plugins)
            {
                try
                {
                    pluginView.Update(context);
                }
                catch (Exception ex)
                {
                    EmoMessageBox.ShowException(ex);
                }
            }
        }

        /// <summary>
        /// Does nothing for a null, disposed or pattern-less layout.
        /// </summary>
        private void ApplyLayout(ITileLayout layout)
        {
            if (layout == null || layout.IsDisposed)
            {
                return;
            }

            if (layout.Pattern == null)
            {
                return;
            }

            var count = layout.Pattern.Count;

            // Content is applied only when both the states and the tiles cover the pattern. For
            // example, a 4-tile pattern with 3 states applies nothing.
            if (layout.States.Count >= count && m_tiles.Count >= count)
            {
                for (var i = 0; i < count; i++)
                {
                    var tileState = (TileState)layout.States[i];
                    var tile = m_tiles[i];

                    ApplyTileContent(tile, tileState);
                }
            }
        }

        /// <summary>
        /// Overload used by event handlers that need no overlay repositioning.
        /// </summary>
        private void PerformLayout()
        {
            PerformLayout(false);
        }

        private void PerformLayout(bool repositionTiles)
        {
            // The expand effect is cleared first, so the selected tile is back in its own cell
            // before the grid is rebuilt.
            if (m_selectedTile != null)
            {
                ClearExpandEffect();
            }

            // IsApplyingLayout stays true until the deferred action in DeferApplyLayout runs, or
            // until a layout that is not in canvas mode is met below.
            IsApplyingLayout = true;
            // Layout is drawn unless unpacked; the cast gives null for an unpacked layout that is
            // not a TileLayout.
            var displayedLayout = Layout;
            var unpackedContent = (ITileContentGroup)null;
            if (UnpackedLayout != null)
            {
                displayedLayout = UnpackedLayout as TileLayout;
                unpackedContent = UnpackedContentGroup;
            }

            // Matches only a non-null layout that is not in canvas mode; a null layout goes on and
            // is drawn as empty.
            if (displayedLayout is { IsCanvasMode: false })
            {
                IsApplyingLayout = false;
                ReconnectTiles();
                return;
            }

            // Tiles are arranged now, plugins get the unpacked group (null when not unpacked), and
            // per-tile content is queued for later.
            PerformLayout(displayedLayout);
            ApplyContent(unpackedContent);
            DeferApplyLayout(displayedLayout, repositionTiles);
        }

        /// <summary>
        /// Rearranges m_grid for the layout's pattern, growing or clearing tiles as needed, and
        /// picks at most one tile to expand.
        /// </summary>
        private void PerformLayout(ITileLayout layout)
        {
            if (Workspace == null)
            {
                return;
            }

            // A null layout passes this test, because the null-conditional comparison is false.
            if (layout?.IsCanvasMode == false)
            {
                return;
            }

            // Used to re-attach the IsExpanded listener on each tile the pattern places.
            var dpdIsExpanded = DependencyPropertyDescriptor.FromProperty(Tile.IsExpandedProperty, typeof(Tile));
            if (layout != null)
            {
                // Any full-screen video state is cleared before the layout is drawn again.
                layout.IsFullscreenVideo = false;
            }

            // Clearing DisplayedLayout first detaches the SelectedState listener from the old
            // layout while the tiles are reassigned.
            DisplayedLayout = null;
            TileState previousExpandedTileState = null;
            if (ExpandedTile != null)
            {
                previousExpandedTileState = ExpandedTile.State;
                ExpandedTile.IsExpanded = false;
                // The previously expanded state is flagged so the tile lambda can tell it apart
                // from states newly asking to expand; it is not expanded again.
                previousExpandedTileState.ShouldExpand = true;
            }

            ITilePattern pattern = null;
            if (layout != null)
            {
                pattern = layout.Pattern;
            }

            // With no pattern, as for an empty layout, every tile is hidden and emptied but still
            // kept for reuse.
            if (pattern == null)
            {
                foreach (Tile tile in m_tiles)
                {
                    //Hide the tile if we don't have any pattern (ex: empty layout)
                    tile.Visibility = Visibility.Collapsed;
                    tile.Layout = null;
                    tile.ClearPlugins();
                    tile.State = null;
                }

                DisplayedLayout = layout;
                return;
            }

            // For example, a 6-tile pattern over 4 tiles creates 2 and pools them together; a
            // 2-tile pattern over 4 tiles clears and hides tiles 2 and 3.
            var newTilesNeeded = pattern.Count - m_tiles.Count;
            if (newTilesNeeded > 0)
            {
                IList<Tile> newTiles = new List<Tile>(newTilesNeeded);

                for (var i = 0; i < newTilesNeeded; i++)
                {
                    var newTile = CreateTile();
                    newTiles.Add(newTile);
                }

                TilePool.Add(newTiles);
            }
            else if (newTilesNeeded < 0)
            {
                // Remove content of spare tiles
                for (int i = m_tiles.Count + newTilesNeeded; i < m_tiles.Count; i++)
                {
                    Tile t = m_tiles[i];
                    t.State = null;
                    t.Visibility = Visibility.Collapsed;
                    t.ClearPlugins();
                }
            }

            Tile tileToExpand = null;

            // Called once per tile id by SetupGridForPattern. The IsExpanded listener is removed
            // while state is applied and added back at the end, so each tile keeps exactly one
            // subscription.
            Func<int, UIElement> monitorTileCreationFunction = (tileId) =>
            {
                Tile monitorTile = m_tiles[tileId];

                dpdIsExpanded.RemoveValueChanged(monitorTile, OnTileIsExpandedChanged);

                monitorTile.TileNumber = tileId;

                // In unpacked mode a state with no content is Hidden rather than Collapsed, so its
                // cell still takes space.
                monitorTile.IsUnpackedState = (layout == UnpackedLayout);
                monitorTile.Layout = layout;

                // Set the state to render this tile.
                if (tileId < layout.States.Count)
                {
                    // Tile ids at or past the layout's state count keep their earlier state and
                    // visibility.
                    TileState state = (TileState)layout.States[tileId];
                    if (monitorTile.IsUnpackedState && state.Content == null)
                    {
                        monitorTile.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        monitorTile.Visibility = Visibility.Visible;
                    }

                    ApplyTileContent(monitorTile, state);

                    // Expand requested tile, but only if it's not the already expanded one.
                    if (state.IsExpanded || (monitorTile.State.ShouldExpand &&
                        (previousExpandedTileState != monitorTile.State)))
                    {
                        // When several states ask to expand, the last tile placed wins.
                        tileToExpand = monitorTile;

                        //We shouldn't expand here - it was opened through the expand/collapse all feature.
                        state.IsExpanded = false;
                        // The requests are consumed so the next layout pass does not expand the
                        // tile again.
                        monitorTile.State.ShouldExpand = false;
                    }
                }

                dpdIsExpanded.AddValueChanged(monitorTile, OnTileIsExpandedChanged);

                return monitorTile;
            };

            // SetupGridForPattern builds the rows and columns and places the element returned for
            // each tile id.
            TilePattern.SetupGridForPattern(pattern, m_grid, monitorTileCreationFunction);

            // DisplayedLayout is set before expanding because Expand returns at once while it is
            // null.
            DisplayedLayout = layout;

            if (tileToExpand != null)
            {
                // Setting IsExpanded goes through OnTileIsExpandedChanged, which sets ExpandedTile
                // and so runs Expand.
                tileToExpand.IsSelected = true;
                tileToExpand.IsExpanded = true;
            }
            else
            {
                // Clear any pending expansion state on tiles
                foreach (Tile tile in m_tiles)
                {
                    // With nothing to expand, leftover ShouldExpand flags are cleared so a later
                    // pass does not act on them.
                    if (tile?.State != null)
                    {
                        tile.State.ShouldExpand = false;
                    }
                }
            }
        }

        /// <summary>
        /// Content the current features cannot display is removed from both the state and the tile
        /// before the state and plugins are applied.
        /// </summary>
        private void ApplyTileContent(Tile tile, TileState tileState)
        {
            if (!CanDisplayContent(tileState.Content))
            {
                tileState.Content = null;
                tile.Clear();
            }

            tile.State = tileState;
            tile.ApplyPlugins();

            // The state that shows the current item of the unpacked group is marked selected.
            if (UnpackedContentGroup != null && tileState != null && tileState.Content != null
                && tileState.Content.Current == UnpackedContentGroup.Current)
            {
                tileState.IsSelected = true;
            }
        }

        /// <summary>
        /// Null content, or content with no current item, can be displayed. A current item of
        /// video, alarm or area type needs its own feature to be available, and any failed check
        /// gives false.
        /// </summary>
        private bool CanDisplayContent(ITileContentGroup content)
        {
            bool canDisplayContent = true;
            if (content != null && content.Current != null)
            {
                if (content.Current is IVideoContent)
                {
                    if (!FeatureAvailabilityManager.Instance.IsAvailable(new string[] { "5fda8299-48d2-413b-98da-f93c07964ddb" }))
                    {
                        canDisplayContent = false;
                    }
                }

                if (content.Current is IAlarmContent)
                {
                    if (!FeatureAvailabilityManager.Instance.IsAvailable(new string[] { "4E68DE20-CB66-40f2-BD52-90DD7A011D20" }))
                    {
                        canDisplayContent = false;
                    }
                }

                if (content.Current is AreaContent)
                {
                    if (!FeatureAvailabilityManager.Instance.IsAvailable(new string[] { "3b68e4de-4e4e-406f-9212-41f340717a6a" }))
                    {
                        canDisplayContent = false;
                    }
                }
            }

            return canDisplayContent;
        }

        /// <summary>
        /// Returns the first state in Layout.States whose content is marked unpacked, or null when
        /// there is none or no Layout.
        /// </summary>
        private ITileState GetUnpackedContentStateFromLayout()
        {
            if (Layout != null)
            {
                foreach (var itemTileState in Layout.States)
                {
                    if (itemTileState.Content != null && itemTileState.Content.IsUnpacked)
                    {
                        return itemTileState;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Copies the unpacked content into UnpackedContentGroup and reports whether any was found;
        /// OnLayoutChanged skips its own PerformLayout when this returns true.
        /// </summary>
        private bool ApplyUnpackedGroup()
        {
            var tileState = GetUnpackedContentStateFromLayout();
            if (tileState != null)
            {
                UnpackedContentGroup = tileState.Content;
            }

            return tileState != null;
        }

        #region Event handlers

        /// <summary>
        /// Only a layout that is a DependencyObject can be watched, so other layout types give no
        /// SelectedState updates.
        /// </summary>
        private void OnDisplayedLayoutChanged(ITileLayout oldLayout, ITileLayout newLayout)
        {
            DependencyPropertyDescriptor dpd =
                DependencyPropertyDescriptor.FromProperty(TileLayout.SelectedStateProperty, typeof(TileLayout));
            if (dpd != null)
            {
                if (oldLayout is DependencyObject)
                {
                    dpd.RemoveValueChanged(oldLayout, OnSelectedStateChanged);
                }
                if (newLayout is DependencyObject)
                {
                    dpd.AddValueChanged(newLayout, OnSelectedStateChanged);
                }
            }

            // The shared context always follows the drawn layout, including the null set during
            // PerformLayout(ITileLayout).
            m_canvasContext.DisplayedLayout = newLayout;
        }

        /// <summary>
        /// Tiles disconnect first, which may show the waiting indicator, then the new layout either
        /// reports an unpacked group or is laid out at once.
        /// </summary>
        private void OnLayoutChanged()
        {
            DisconnectTiles(); // This is the spinning start when opening one page of cameras.
            // Layout already holds the new value here, so this resets the new layout's unpacked
            // group before ApplyUnpackedGroup looks for one.
            UnpackedContentGroup = null;
            if (!ApplyUnpackedGroup())
            {
                PerformLayout();
            }

            UpdateCommandsAvailability();

            // Subscribers are notified after the layout work is started; the deferred content is
            // still pending at that point.
            if (LayoutChanged != null)
            {
                LayoutChanged(this, EventArgs.Empty);
            }
        }

        private void OnExpandedTileChanged()
        {
            if (ExpandedTileChanged != null)
            {
                ExpandedTileChanged(this, EventArgs.Empty);
            }
        }

        private void OnIsApplyingLayoutChanged()
        {
            m_canvasContext.IsApplyingLayout = IsApplyingLayout;
        }

        /// <summary>
        /// Queued at Render priority so the adorner layer is redrawn after the pack or unpack
        /// changes are processed; a missing layer is skipped.
        /// </summary>
        private void RefreshOverlayAdornerLayer()
        {
            Action action = () =>
            {
                OverlayAdornerLayer adornerLayer = OverlayAdornerLayer.GetAdornerLayer(this);
                if (adornerLayer != null)
                {
                    adornerLayer.ForceRedraw();
                }
            };

            Dispatcher.BeginInvoke(action, DispatcherPriority.Render);
        }

        /// <summary>
        /// A null monitor or monitor context leaves the canvas context unpublished.
        /// </summary>
        private void RegisterContext(IMonitor monitor)
        {
            if (monitor == null)
            {
                return;
            }

            IMonitorContext monitorContext = monitor.Context;
            if (monitorContext != null)
            {
                monitorContext["canvas"] = m_canvasContext;
            }
        }

        /// <summary>
        /// Calls RepositionOverlay(true) on every tile, hidden spare tiles included.
        /// </summary>
        private void RepositionTiles()
        {
            foreach (Tile tile in m_tiles)
            {
                tile.RepositionOverlay(true);
            }
        }

        /// <summary>
        /// Runs the requery at once on the UI thread; from any other thread it is marshaled through
        /// the dispatcher.
        /// </summary>
        private void UpdateCommandsAvailability()
        {
            Action actionUpdateCommands = System.Windows.Input.CommandManager.InvalidateRequerySuggested;
            if (Dispatcher.CheckAccess() == true)
            {
                actionUpdateCommands();
                return;
            }

            Dispatcher.BeginInvoke(actionUpdateCommands);
        }
        #endregion

        #region Drag and Drop

        /// <summary>
        /// Occurs when a drag-and-drop operation enters this control.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDragEnter(DragEventArgs e)
        {
            // Effects start at None; each path below either leaves None or raises it to Copy or
            // Link.
            e.Effects = DragDropEffects.None;

            // If the data being dragged comes from this canvas' layout without a valid drag source, don't accept it.
            var container = DragDropHelper.ExtractDragSource(e.Data);
            var sourceLayout = DragDropHelper.ExtractSourceLayout(e.Data);
            // Data from this canvas's own Layout is refused when its container is not a valid drag
            // source here.
            if ((DragDropHelper.IsValidDragSource(this, container) == false) && (sourceLayout == Layout))
            {
                e.Handled = true;
                return;
            }

            // If we are currently unpacked and the currently unpacked content is an alarm, we don't allow dragging.
            if (UnpackedLayout != null && DisplayedLayout == UnpackedLayout)
            {
                // While the unpacked layout is drawn, an armed alarm shown in the unpacked state
                // blocks every drop.
                ITileState tileState = GetUnpackedContentStateFromLayout();
                if (UnpackedLayout.SelectedContent is IAlarmContent && tileState != null && tileState.IsAlarmArmed == true)
                {
                    e.Handled = true;
                    return;
                }
            }

            // A recognized format is read as a list of groups, a list of data objects and a single
            // group in turn, and any of them can accept the drag.
            var format = GetDraggableFormat(e.Data);
            if (!String.IsNullOrEmpty(format))
            {
                //It's a list of content groups
                var group = e.Data.GetData(format) as List<ITileContentGroup>;
                // One supported group is enough to accept the whole list.
                if (group != null)
                {
                    foreach (ITileContentGroup item in group)
                    {
                        if (IsContentSupported(item))
                        {
                            e.Effects = DragDropEffects.Copy;
                            IsDraggingOver = true;
                            break;
                        }
                    }
                }

                //It's a list of data object are that are associated with content 
                var objects = e.Data.GetData(format) as List<IDataObject>;
                if (objects != null)
                {
                    foreach (IDataObject item in objects)
                    {
                        if (item != null)
                        {
                            // Content is first extracted through the workspace, then read from the
                            // item's own first draggable format.
                            ITileContentGroup content = DragDropHelper.ExtractContent(Workspace, item);

                            if (content == null)
                            {
                                string validformat = GetDraggableFormat(item);
                                content = validformat != null ? item.GetData(validformat) as ITileContentGroup : null;
                            }

                            if (content != null && IsContentSupported(content))
                            {
                                //if it's an alarm page, it must contain only alarms.
                                if (!(DisplayedLayout is IAlarmPage) || (content is IAlarmContent))
                                {
                                    // On an alarm page only alarm content is accepted.
                                    e.Effects = DragDropEffects.Copy;
                                    IsDraggingOver = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                //It's a ContentGroup
                var group2 = e.Data.GetData(format) as ITileContentGroup;
                if (group2 != null)
                {
                    // A password-protected group marks the drag as over the canvas but leaves
                    // Effects at None.
                    if (HasPasswordProtectedFile(group2))
                    {
                        IsDraggingOver = true;
                        e.Handled = true;
                        return;
                    }
                    else
                    {
                        //if it's an alarm page, it must contain only alarms.
                        if (!(DisplayedLayout is IAlarmPage) || (group2 is IAlarmContent))
                        {
                            e.Effects = DragDropEffects.Copy;
                            IsDraggingOver = true;
                        }
                    }
                }
            }
            else
            {
                // With no recognized format, the data is tried as a shell data object: a file list
                // or raw data that the builder service turns into content.
                DataObject shellData = e.Data as DataObject;
                if (shellData != null)
                {
                    if (shellData.ContainsFileDropList())
                    {
                        // This usually happens when an snapshot file is dragged, in this case, we allow the drag
                        // over because the file dropped will show later on.

                        foreach (string path in shellData.GetFileDropList())
                        {
                            // The first file that builds supported content decides the outcome and
                            // ends the loop.
                            ShellDraggedFile shellDraggedFile = new ShellDraggedFile(path);
                            ITileContentGroup content = null;

                            var builder = Workspace.Services.Get<ITileContentBuilderService>();
                            if (builder != null)
                            {
                                content = builder.Build(shellDraggedFile);
                            }

                            if (content != null && IsContentSupported(content))
                            {
                                if (HasPasswordProtectedFile(content))
                                {
                                    IsDraggingOver = true;
                                    e.Handled = true;
                                    return;
                                }
                                else
                                {
                                    // Shell-built content is offered as Link, while content from
                                    // inside the application uses Copy.
                                    e.Effects = DragDropEffects.Link;
                                    IsDraggingOver = true;
                                }

                                break;
                            }
                        }
                    }
                    else
                    {
                        // This " usually happens with video cliplist dragged from an image, without the files existing on the disk.
                        ITileContentGroup content = null;

                        // The builder service may be missing, and then nothing is accepted.
                        var builder = Workspace.Services.Get<ITileContentBuilderService>();
                        if (builder != null)
                        {
                            content = builder.Build(shellData);
                        }

                        if (content != null && IsContentSupported(content))
                        {
                            if (HasPasswordProtectedFile(content))
                            {
                                IsDraggingOver = true;
                                e.Handled = true;
                                return;
                            }
                            else
                            {
                                e.Effects = DragDropEffects.Link;
                                IsDraggingOver = true;
                            }
                        }
                    }
                }
            }

            // Marked handled even when nothing was accepted, so Effects stays None for parent
            // elements.
            e.Handled = true;
        }

        /// <summary>
        /// Called when a drag and drop goes outside the window.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDragLeave(DragEventArgs e)
        {
            // Only the hover flag is reset; no other state was changed during the drag.
            IsDraggingOver = false;
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);

            // The full enter check runs again on each drag-over event so Effects is decided anew
            // for every move.
            OnDragEnter(e);
        }

        /// <summary>
        /// Occurs when a drop occurs.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDrop(DragEventArgs e)
        {
            // Uses the same format lookup as OnDragEnter, so data accepted there is unpacked the
            // same way here.
            base.OnDrop(e);

            // Without a Layout nothing can be shown and the drop is ignored.
            if (Layout == null)
            {
                return;
            }

            string format = GetDraggableFormat(e.Data);
            if (!String.IsNullOrEmpty(format))
            {
                //It's a list of content group
                var groups = e.Data.GetData(format) as List<ITileContentGroup>;
                if (groups != null)
                {
                    // The whole list goes to the layout in one call.
                    Layout.Show(groups);
                    e.Handled = true;
                }

                //It's a list of data object are that are associated with content 
                var objects = e.Data.GetData(format) as List<IDataObject>;
                // Items with no draggable format, or whose content cannot be extracted, are
                // skipped; the rest are shown in one call.
                if (objects != null)
                {
                    List<ITileContentGroup> groups2 = new List<ITileContentGroup>();
                    foreach (IDataObject item in objects)
                    {
                        if (item != null && GetDraggableFormat(item) != null)
                        {
                            ITileContentGroup content = DragDropHelper.ExtractContent(Workspace, item);

                            if (content != null)
                            {
                                groups2.Add(content);
                            }
                        }
                    }

                    Layout.Show(groups2);
                }

                //It's a multi-content.
                IMultiTileContent multiContent = e.Data.GetData(format) as IMultiTileContent;
                if (multiContent != null)
                {
                    // A multi-content is shown as one content group.
                    Layout.Show((ITileContentGroup)multiContent);
                    e.Handled = true;
                }

                //It's a simple content group.
                ITileContentGroup contentGroup = e.Data.GetData(format) as ITileContentGroup;
                // A single group replaces the content of the unpacked state, if there is one,
                // instead of being shown through Layout.Show.
                if (contentGroup != null)
                {
                    var tileState = GetUnpackedContentStateFromLayout();
                    if (tileState != null)
                    {
                        tileState.Content = contentGroup;

                        // A group of more than one content stays unpacked; a single content ends
                        // the unpacked mode.
                        if (contentGroup.Contents.Count > 1)
                        {
                            // We need to clear the unpacked states in case it's not empty
                            tileState.Content.IsUnpacked = true;
                            UnpackedContentGroup = tileState.Content;
                        }
                        else
                        {
                            UnpackedContentGroup = null;
                        }
                    }

                    e.Handled = true;
                }
            }
            else
            {
                DataObject shellData = e.Data as DataObject;
                if (shellData != null)
                {
                    if (shellData.ContainsFileDropList())
                    {
                        // Each dropped file that builds supported content is shown separately.
                        foreach (string path in shellData.GetFileDropList())
                        {
                            ShellDraggedFile shellDraggedFile = new ShellDraggedFile(path);
                            ITileContentGroup content = null;

                            var builder = Workspace.Services.Get<ITileContentBuilderService>();
                            if (builder != null)
                            {
                                content = builder.Build(shellDraggedFile);
                            }

                            if (content != null && IsContentSupported(content))
                            {
                                Layout.Show(content);
                            }
                        }

                        e.Handled = true;
                    }
                    else
                    {
                        // This " usually happens with video cliplist dragged from an image, without the files existing on the disk.
                        ITileContentGroup content = null;

                        var builder = Workspace.Services.Get<ITileContentBuilderService>();
                        if (builder != null)
                        {
                            content = builder.Build(shellData);
                        }

                        if (content != null && IsContentSupported(content))
                        {
                            // Password-protected content built from shell data is not shown.
                            if (HasPasswordProtectedFile(content))
                            {
                                IsDraggingOver = true;
                                e.Handled = true;
                                return;
                            }
                            else
                            {
                                Layout.Show(content);
                                e.Handled = true;
                            }
                        }
                    }
                }
            }

            // Cleared after a handled drop so the hover style goes away.
            IsDraggingOver = false;
        }
        #endregion

        #region Property changed

        /// <summary>
        /// Static property callbacks forward to the instance; any other object type is ignored.
        /// </summary>
        private static void OnPropertyDisplayedLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TileCanvas canvas = d as TileCanvas;
            if (canvas != null)
            {
                canvas.OnDisplayedLayoutChanged(e.OldValue as ITileLayout, e.NewValue as ITileLayout);
            }
        }

        private static void OnPropertyExpandedTileChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TileCanvas canvas = d as TileCanvas;
            if (canvas != null)
            {
                // Expand runs before the event, so subscribers see the expanded or collapsed
                // arrangement already applied.
                canvas.Expand();
                canvas.OnExpandedTileChanged();
            }
        }

        private static void OnPropertyLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TileCanvas canvas = d as TileCanvas;
            if (canvas != null)
            {
                // The old layout is detached before the new one is attached, so one canvas never
                // handles events from two layouts.
                canvas.UnsubscribeLayout(e.OldValue as TileLayout);
                canvas.SubscribeLayout(e.NewValue as TileLayout);
                canvas.OnLayoutChanged();
            }
        }

        private static void OnPropertyIsApplyingLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TileCanvas canvas = d as TileCanvas;
            if (canvas != null)
            {
                canvas.OnIsApplyingLayoutChanged();
            }
        }

        #endregion

        #region Plugins event handlers

        /// <summary>
        /// Mirrors m_plugins into m_gridPlugin; only views that are UserControls are shown, and
        /// Replace or Move changes are not mirrored.
        /// </summary>
        private void OnCollectionPluginsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var newItem in e.NewItems)
                    {
                        UserControl newUserControl = newItem as ITileViewerView as UserControl;

                        if (newUserControl != null)
                        {
                            m_gridPlugin.Children.Add(newUserControl);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var oldItem in e.OldItems)
                    {
                        UserControl oldUserControl = oldItem as ITileViewerView as UserControl;

                        if (oldUserControl != null)
                        {
                            m_gridPlugin.Children.Remove(oldUserControl);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    m_gridPlugin.Children.Clear();
                    break;
            }
        }
        #endregion

        #region Tiles Event handlers

        private void OnTileIsExpandedChanged(object sender, EventArgs e)
        {
            // Collapsing another expanded tile re-enters this handler for that tile, which briefly
            // sets ExpandedTile to null before this call sets the new tile; only one tile stays
            // expanded.
            if (m_expandedTile != null && sender != m_expandedTile)
            {
                m_expandedTile.IsExpanded = false;
            }

            var newTile = sender as Tile;
            // A tile reporting a collapse leaves no expanded tile.
            if (newTile != null && newTile.IsExpanded == false)
            {
                newTile = null;
            }

            // The field and the dependency property are set together so the next change can
            // collapse this tile.
            ExpandedTile = m_expandedTile = newTile;
        }
        #endregion

        #region Layout Event handlers
        private void OnLayoutPatternChanged(object sender, EventArgs e)
        {
            // The expand effect and the expanded tile are cleared before the pattern is laid out
            // again with overlay repositioning.
            if (ExpandedTile != null)
            {
                ClearExpandEffect();
                ExpandedTile.IsExpanded = false;
            }

            PerformLayout(true);
        }

        private void OnLayoutSwapTile(object sender, SwapTileEventArgs e)
        {
            // Swaps are ignored while unpacked.
            if (UnpackedLayout != null)
            {
                return;
            }

            // Only the upper bound of each index is checked here.
            if (e.Source >= m_tiles.Count || e.Destination >= m_tiles.Count)
            {
                throw new ArgumentOutOfRangeException();
            }

            Tile sourceTile = m_tiles[e.Source];
            Tile destinationTile = m_tiles[e.Destination];

            // We back up source properties
            int rowSource = (int)sourceTile.GetValue(Grid.RowProperty);
            int rowSpanSource = (int)sourceTile.GetValue(Grid.RowSpanProperty);
            int columnSource = (int)sourceTile.GetValue(Grid.ColumnProperty);
            int columnSpanSource = (int)sourceTile.GetValue(Grid.ColumnSpanProperty);
            int tileNumberSource = sourceTile.TileNumber;
            bool isSelectedSource = sourceTile.IsSelected;

            // We back up destination properties
            int rowDestination = (int)destinationTile.GetValue(Grid.RowProperty);
            int rowSpanDestination = (int)destinationTile.GetValue(Grid.RowSpanProperty);
            int columnDestination = (int)destinationTile.GetValue(Grid.ColumnProperty);
            int columnSpanDestination = (int)destinationTile.GetValue(Grid.ColumnSpanProperty);
            int tileNumberDestination = destinationTile.TileNumber;
            bool isSelectedDestination = destinationTile.IsSelected;

            // Set destination properties to source
            try
            {
                // DiscardEvents is on during the exchange of grid placement, tile number and
                // selection, and the finally block turns it off even if a step throws.
                sourceTile.DiscardEvents = true;
                destinationTile.DiscardEvents = true;

                sourceTile.SetValue(Grid.RowProperty, rowDestination);
                sourceTile.SetValue(Grid.RowSpanProperty, rowSpanDestination);
                sourceTile.SetValue(Grid.ColumnProperty, columnDestination);
                sourceTile.SetValue(Grid.ColumnSpanProperty, columnSpanDestination);
                sourceTile.SetValue(Tile.TileNumberProperty, tileNumberDestination);
                sourceTile.IsSelected = isSelectedDestination;

                // Set source properties to destination
                destinationTile.SetValue(Grid.RowProperty, rowSource);
                destinationTile.SetValue(Grid.RowSpanProperty, rowSpanSource);
                destinationTile.SetValue(Grid.ColumnProperty, columnSource);
                destinationTile.SetValue(Grid.ColumnSpanProperty, columnSpanSource);
                destinationTile.SetValue(Tile.TileNumberProperty, tileNumberSource);
                destinationTile.IsSelected = isSelectedSource;
            }
            finally
            {
                sourceTile.DiscardEvents = false;
                destinationTile.DiscardEvents = false;
            }

            // Swapping the list entries keeps each tile's m_tiles index equal to its TileNumber.
            // For example, Source 0 and Destination 2: the tile that was at index 0 takes cell and
            // number 2 and moves to index 2.
            m_tiles[e.Source] = destinationTile;
            m_tiles[e.Destination] = sourceTile;

            // Forces measure and arrange so overlays are placed using the new cell sizes.
            m_grid.UpdateLayout();

            // Update overlay size and position
            sourceTile.RepositionOverlay(false);
            destinationTile.RepositionOverlay(false);

            sourceTile.RepaintOverlay();
            destinationTile.RepaintOverlay();
        }

        private void OnLayoutPacked(object sender, PackedEventArgs e)
        {
            // Packing changes which overlays are shown, so the adorner layer is redrawn.
            RefreshOverlayAdornerLayer();
        }

        private void OnLayoutUnpacked(object sender, UnpackedEventArgs e)
        {
            // The toolbar shows the index of the unpacked state in Layout.States; a state not
            // found there leaves it unchanged.
            var index = Layout.States.IndexOf(e.State);
            if (index != -1)
            {
                m_topToolbar.TileNumber = index;
            }

            RefreshOverlayAdornerLayer();
        }

        private void OnLayoutUpdateLayout(object sender, EventArgs e)
        {
            // The layout asked for a redraw without overlay repositioning.
            PerformLayout();
        }

        private void OnSelectedStateChanged(object sender, EventArgs e)
        {
            // The shared context follows the selected state, which may be null.
            m_canvasContext.SelectedState = SelectedState;

            if (UnpackedLayout != null && SelectedState != null && SelectedState.Content != null)
            {
                // While unpacked, the unpacked group's current item follows the content selected
                // in the drawn layout.
                UnpackedContentGroup.Current = SelectedState.Content.Current;
            }
        }
        #endregion

        #region Command Event handlers
        private void OnCommandModifyPatternCanExecute(EvaluateCommandEventArgs e)
        {
            // && binds tighter than ||: it is allowed with a Layout, when not unpacked, and either
            // while the proxy is present but logged off or with the ChangeTilePattern privilege.
            e.CanExecute = Layout != null && UnpackedLayout == null &&
                (m_proxy != null && !m_proxy.IsLoggedOn || Workspace.Privileges.HasPrivilege(Privilege.ChangeTilePattern));
            e.Handled = true;
        }

        private void OnCommandModifyPatternExecute(ExecuteCommandEventArgs e)
        {
            // A missing popup makes the command do nothing.
            m_patternPopup = Workspace.SharedComponents[SharedComponents.PatternPopup].FirstOrDefault() as PatternPopup;
            if(m_patternPopup == null)
            {
                return; //Avoid crashing for NullRef
            }

            // From a button the popup is anchored below-left of it with an arrow; otherwise it is
            // centred over the active monitor's tile canvas.
            if (e.Parameter is Button)
            {
                m_patternPopup.IsAutoOffset = true;
                m_patternPopup.IsArrowVisible = true;
                m_patternPopup.DesiredPosition = BubblePosition.BottomLeft;
                m_patternPopup.PlacementTarget = e.Parameter as Button;
                m_patternPopup.SetLayout(Layout);
                m_patternPopup.IsOpen = true;
            }
            else
            {
                // This is a hack to be compatible with the RemoteUI
                m_patternPopup.HorizontalOffset = 0;
                m_patternPopup.VerticalOffset = 0;
                m_patternPopup.IsAutoOffset = false;

                // When invoked with the shortcut key
                m_patternPopup.PlacementTarget = Workspace.ActiveMonitor.SharedComponents[SharedComponents.TileCanvas].FirstOrDefault() as UIElement;
                m_patternPopup.IsArrowVisible = false;
                m_patternPopup.SetLayout(Layout);

                // That will trigger the "IsOpen" to show
                m_patternPopup.IsOpen = true;
                // Placement is set after IsOpen here.
                m_patternPopup.Placement = System.Windows.Controls.Primitives.PlacementMode.Center;
            }

            e.Handled = true;
        }

        private void OnCommandPuzzleMoiExecute(ExecuteCommandEventArgs args)
        {
            // The puzzle is built once, put in row 1 of the main grid and started collapsed.
            if (m_puzzle == null)
            {
                m_puzzle = new PuzzleControl();
                m_puzzle.Visibility = Visibility.Collapsed;
                Grid.SetRow(m_puzzle, 1);
                m_mainGrid.Children.Add(m_puzzle);
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                image.UriSource = new Uri("pack://application:,,,/Lantedor.Platform.Tiles;Component/Resources/Bearacha.png", UriKind.RelativeOrAbsolute);
                image.EndInit();
                // The second argument passed to Initialize is 4.
                m_puzzle.Initialize(image, 4);
            }

            // Each command toggles the puzzle and shuffles it whenever it is shown.
            if (m_puzzle.IsVisible)
            {
                m_puzzle.Visibility = Visibility.Collapsed;
            }
            else
            {
                m_puzzle.Shuffle();
                m_puzzle.Visibility = Visibility.Visible;
            }
        }
        #endregion

        #region Proxy

        /// <summary>
        /// On log off, tiles showing online or empty content lose their plugins; offline content
        /// and tiles with no state are left as they are.
        /// </summary>
        private void OnProxyLoggedOff(object sender, LoggedOffEventArgs e)
        {
            foreach (var item in m_tiles)
            {
                if (item.State != null)
                {
                    var content = item.State.Content;
                    if (content == null || content.IsOnlineContent)
                    {
                        item.ClearPlugins();
                    }
                }
            }
        }
        #endregion
        #region Expand/Collapse

        private void ClearExpandEffect()
        {
            // Requires m_selectedTile to be non-null; callers check it first. The tile goes back
            // to its recorded cell with single spans.
            m_selectedTile.ClearValue(Panel.ZIndexProperty);
            Grid.SetRow(m_selectedTile, m_selectedTileRow);
            Grid.SetRowSpan(m_selectedTile, 1);
            Grid.SetColumn(m_selectedTile, m_selectedTileColumn);
            Grid.SetColumnSpan(m_selectedTile, 1);

            // The canvas tile margin comes from an application resource if present; otherwise the
            // local margin is cleared.
            var thickness = Application.Current.TryFindResource("TileMarginInCanvas");
            if (thickness is Thickness)
            {
                m_selectedTile.Margin = (Thickness)thickness;
            }
            else
            {
                m_selectedTile.ClearValue(MarginProperty);
            }

            m_shadow.Opacity = 0;
            m_shadow.Visibility = Visibility.Collapsed;
            // Clearing the field ends the expand effect, so later calls skip ClearExpandEffect.
            m_selectedTile = null;
        }

        private void ExpandSelectedTile()
        {
            if (m_selectedTile == null)
            {
                return;
            }

            // The cell is recorded before the tile is spanned, for ClearExpandEffect and
            // GetFakeTilePositionMargin.
            m_selectedTileRow = Grid.GetRow(m_selectedTile);
            m_selectedTileColumn = Grid.GetColumn(m_selectedTile);

            // Z-index 100 draws the spanned tile above the others.
            Panel.SetZIndex(m_selectedTile, 100);
            Grid.SetRow(m_selectedTile, 0);
            Grid.SetRowSpan(m_selectedTile, m_grid.RowDefinitions.Count);
            Grid.SetColumn(m_selectedTile, 0);
            Grid.SetColumnSpan(m_selectedTile, m_grid.ColumnDefinitions.Count);

            // Animates only for videos, because, an animation while zooming on a remote alarm will force the full alarm
            // item to actually exist, which will in turn flood SC with data about the non-existing alarm.
            bool isVideoTile = false;
            TileState tileState = m_selectedTile.State;
            if (tileState != null && tileState.Content != null)
            {
                isVideoTile = tileState.Content.Current is IVideoContent;
            }

            // Without animation the tile simply spans the grid at its current margin.
            if (EnableAnimations == true && isVideoTile == true)
            {
                // Prepare shadow
                Grid.SetRow(m_shadow, 0);
                Grid.SetRowSpan(m_shadow, m_grid.RowDefinitions.Count);
                Grid.SetColumn(m_shadow, 0);
                Grid.SetColumnSpan(m_shadow, m_grid.ColumnDefinitions.Count);

                // Prepare animations
                m_shadow.Visibility = Visibility.Visible;
                // Stop comes before the targets and end values change, so a running collapse does
                // not finish with the wrong values.
                m_expansionStoryboard.Stop();
                // The tile starts at a margin that keeps it over its old cell and grows to the
                // fitted margin while the shadow fades in.
                m_selectedTile.Margin = GetFakeTilePositionMargin();
                m_shadowAnimation.To = ExpansionShadowOpacity;
                m_tileAnimation.To = GetExpandedTilePositionMargin();
                Storyboard.SetTarget(m_tileAnimation, m_selectedTile);

                // Play
                m_expansionStoryboard.Begin();
                OnExpansionStarted();
            }
        }

        /// <summary>
        /// Runs only with animations on; Expand handles the immediate collapse.
        /// </summary>
        private void CollapseSelectedTile()
        {
            if (m_selectedTile == null)
            {
                return;
            }

            if (EnableAnimations == true)
            {
                // Prepare animations
                m_expansionStoryboard.Stop();
                // Z-index 3000 keeps the shrinking tile above every other element during the
                // animation.
                Panel.SetZIndex(m_selectedTile, 3000);
                m_shadowAnimation.To = 0;
                // The tile shrinks back toward its old cell and the shadow fades to 0.
                m_tileAnimation.To = GetFakeTilePositionMargin();
                Storyboard.SetTarget(m_tileAnimation, m_selectedTile);

                // Play
                m_expansionStoryboard.Begin();
                OnExpansionStarted();
            }
        }

        private void OnExpansionStarted()
        {
        }

        /// <summary>
        /// Because the animations use FillBehavior.Stop, the final margin and shadow opacity are
        /// written here after an expansion. After a collapse, all tiles are shown and laid out
        /// again.
        /// </summary>
        private void OnExpansionCompleted(object sender, EventArgs e)
        {
            if (ExpandedTile != null)
            {
                if (m_selectedTile != null)
                {
                    m_selectedTile.Margin = GetExpandedTilePositionMargin();
                }
                m_shadow.Opacity = ExpansionShadowOpacity;
            }
            else
            {
                //Bring to back the old expanded tile.
                foreach (var item in m_grid.Children)
                {
                    Tile tile = item as Tile;
                    if (tile != null)
                    {
                        tile.Visibility = Visibility.Visible;
                    }
                }
                // This will reset the tile to the current layout index
                PerformLayout();
            }

            // Recorded for the double-tap guard in OnShadowLeftButtonUp.
            m_lastAnimationTick = Environment.TickCount;
        }

        /// <summary>
        /// A margin that confines a full-grid tile to its recorded cell. For example, an 800x600
        /// grid of 4 columns and 3 rows has 200x200 cells, so column 1 row 2 gives left 200, top
        /// 400, right 400, bottom 0.
        /// </summary>
        private Thickness GetFakeTilePositionMargin()
        {
            var cellSize = new Size(m_grid.ActualWidth / m_grid.ColumnDefinitions.Count, m_grid.ActualHeight / m_grid.RowDefinitions.Count);
            return new Thickness(
                m_selectedTileColumn * cellSize.Width,
                m_selectedTileRow * cellSize.Height,
                (m_grid.ColumnDefinitions.Count - m_selectedTileColumn - 1) * cellSize.Width,
                (m_grid.RowDefinitions.Count - m_selectedTileRow - 1) * cellSize.Height);
        }

        /// <summary>
        /// Centres the tile at its own aspect ratio within the grid. For example, a 1600x900 grid
        /// (ratio 1.78) and a 4:3 tile fit the height, leaving 1600 - 900*1.333 = 400 px that
        /// splits into 200 px left and right; ratio 0 gives a uniform ExpansionOffset margin.
        /// </summary>
        private Thickness GetExpandedTilePositionMargin()
        {
            Thickness margin = new Thickness();

            if (m_selectedTile != null)
            {
                double selectedTileRatio = m_selectedTile.GetDesiredRatio();

                if (selectedTileRatio == 0)
                {
                    margin = new Thickness(ExpansionOffset);
                }
                else
                {
                    double canvasRatio = m_grid.ActualWidth / m_grid.ActualHeight;
                    if (canvasRatio > selectedTileRatio)
                    {
                        double tileHeight = m_grid.ActualHeight - ExpansionOffset;
                        double tileWidth = m_grid.ActualWidth - tileHeight * selectedTileRatio;
                        double margins = tileWidth / 2;
                        margin = new Thickness(margins, 0, margins, 0);
                    }
                    else
                    {
                        double tileWidth = m_grid.ActualWidth - ExpansionOffset;
                        double tileHeight = m_grid.ActualHeight - tileWidth / selectedTileRatio;
                        double margins = tileHeight / 2;
                        margin = new Thickness(0, margins, 0, margins);
                    }
                }
            }
            return margin;
        }

        /// <summary>
        /// A click on the shadow collapses the tile only when expanded, after the shadow reached
        /// full opacity, and more than 1000 ms after the last animation ended.
        /// </summary>
        private void OnShadowLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            int delta = Environment.TickCount - m_lastAnimationTick;

            //we have to verify that the shadow is clicked during the animation for a  return to canvas by clicking on the shadow
            if (ExpandedTile != null && m_shadow.Opacity == ExpansionShadowOpacity && delta > 1000)//avoid double tap
            {
                ExpandedTile.IsExpanded = false;
            }
        }

        /// <summary>
        /// Refits the expanded tile with the same math as GetExpandedTilePositionMargin whenever
        /// the canvas is resized.
        /// </summary>
        private void OnCanvasSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (m_selectedTile != null)
            {
                double canvasRatio = m_grid.ActualWidth / m_grid.ActualHeight;
                double selectedTileRatio = m_selectedTile.GetDesiredRatio();

                if (selectedTileRatio == 0)
                {
                    m_selectedTile.Margin = new Thickness(ExpansionOffset);
                }
                else if (canvasRatio > selectedTileRatio)
                {
                    double tileHeight = m_grid.ActualHeight - ExpansionOffset;
                    double tileWidth = m_grid.ActualWidth - tileHeight * selectedTileRatio;
                    double margins = tileWidth / 2;
                    m_selectedTile.Margin = new Thickness(margins, 0, margins, 0);
                }
                else
                {
                    double tileWidth = m_grid.ActualWidth - ExpansionOffset;
                    double tileHeight = m_grid.ActualHeight - tileWidth / selectedTileRatio;
                    double margins = tileHeight / 2;
                    m_selectedTile.Margin = new Thickness(0, margins, 0, margins);
                }
            }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Private dispose method.
        /// </summary>
        /// <param name="disposing">Whether to dispose.</param>
        private void Dispose(bool disposing)
        {
            // Detaches listeners first, then disposes plugins and tiles. Clearing m_plugins also
            // empties m_gridPlugin through the collection handler, and the tiles leave the pool
            // before the list is cleared.
            if (disposing == true && IsDisposed == false)
            {
                var dpd = DependencyPropertyDescriptor.FromProperty(TileLayout.SelectedStateProperty, typeof(TileLayout));
                if (dpd != null && DisplayedLayout != null)
                {
                    dpd.RemoveValueChanged(DisplayedLayout, OnSelectedStateChanged);
                }
                UnsubscribeProxy();
                UnsubscribeLayout(Layout as TileLayout);

                foreach (ITileViewerView view in m_plugins)
                {
                    var disposable = view as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
                m_plugins.Clear();

                // Let the pool knows that these tiles will not be used anymore...
                foreach (var tile in m_tiles)
                {
                    tile.Dispose();
                }

                TilePool.Remove(m_tiles);

                m_tiles.Clear();

                if (m_topToolbar != null)
                {
                    m_topToolbar.Dispose();
                }

                IsDisposed = true;
            }
        }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        public void Dispose()
        {
            // SuppressFinalize skips the finalizer, whose Dispose(false) call does no cleanup.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Finalizer.
        /// </summary>
        ~TileCanvas()
        {
            // Dispose(false) fails the disposing test, so the finalizer releases nothing.
            Dispose(false);
        }
        #endregion
        #endregion
    }
}
