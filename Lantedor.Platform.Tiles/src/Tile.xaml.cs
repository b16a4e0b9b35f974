using static Lantedor.Extensions.ObjectExtensions;
using Lantedor.Diagnostics;
using Lantedor.Diagnostics.Logging;
using Lantedor.Epsilon.Common.Interfaces.Commands;
using Lantedor.Epsilon.Common.Interfaces.Monitors;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Interfaces;
using Lantedor.Platform.Interfaces.Services;
using Lantedor.Platform.Windows.Controls.Overlay;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Components;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Synergis.Configuration.ApplicationSettings;
using Lantedor.Synergis.Tiles.Contents;
using Lantedor.Synergis.Tiles.Helpers;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Threading;
using Lantedor.Windows.Controls;
using Lantedor.Windows.Controls.Hooks;
using Lantedor.Windows.Data;
using Lantedor.Workspace.Pages;
using Threading = System.Windows.Threading;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Lantedor.Synergis.Tiles
{
  public sealed partial class Tile : TilePluginsContainer, IMouseTrack
  {
    /// <summary>
    /// Set once in Initialize from a feature availability check, so the value is false until then.
    /// </summary>
    public static readonly DependencyProperty AreAlarmsAvailableProperty = DependencyProperty.Register("AreAlarmsAvailable", typeof(bool), typeof(Tile), new UIPropertyMetadata(false));
    public static readonly DependencyProperty AllowUnpackProperty = DependencyProperty.Register("AllowUnpack", typeof(bool), typeof(Tile), new PropertyMetadata(true));
    public static readonly DependencyProperty CanvasModeProperty = DependencyProperty.Register("CanvasMode", typeof(bool), typeof(Tile), new PropertyMetadata(true));
    /// <summary>
    /// Read-only key; only Connect and Disconnect change IsDisconnected.
    /// </summary>
    private static readonly DependencyPropertyKey IsDisconnectedPropertyKey = DependencyProperty.RegisterReadOnly("IsDisconnected", typeof(bool), typeof(Tile), new PropertyMetadata(false));
    private static readonly DependencyPropertyKey IsDraggingOverPropertyKey = DependencyProperty.RegisterReadOnly("IsDraggingOver", typeof(bool), typeof(Tile), new PropertyMetadata(false));
    /// <summary>
    /// IsExpanded is coerced to false while the tile is unselected, and each change is copied to
    /// State and raised as IsExpandedChanged.
    /// </summary>
    public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(Tile), new PropertyMetadata(false, OnPropertyIsExpandedChanged, OnPropertyIsExpandedCoerceValue));
    private static readonly DependencyPropertyKey IsMouseOverExPropertyKey = DependencyProperty.RegisterReadOnly("IsMouseOverEx", typeof(bool), typeof(Tile), new PropertyMetadata(false));
    /// <summary>
    /// Coercion of IsSelected is delegated to State, and a change is copied to State and can move
    /// keyboard focus to the tile.
    /// </summary>
    public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(Tile), new PropertyMetadata(false, OnPropertyIsSelectedChanged, OnPropertyIsSelectedCoerceValue));
    public static readonly DependencyProperty ShowTileNumberProperty = DependencyProperty.Register("ShowTileNumber", typeof(bool), typeof(Tile), new UIPropertyMetadata(true));
    /// <summary>
    /// Swapping the State object moves the three event subscriptions from the old state to the new
    /// one and copies its flags onto the tile.
    /// </summary>
    public static readonly DependencyProperty StateProperty = DependencyProperty.Register("State", typeof(TileState), typeof(Tile), new PropertyMetadata(null, OnPropertyStateChanged));
    /// <summary>
    /// Used as the index into layout.States during a drop, and shown by ToString and in diagnostic
    /// traces.
    /// </summary>
    public static readonly DependencyProperty TileNumberProperty = DependencyProperty.Register("TileNumber", typeof(int), typeof(Tile), new PropertyMetadata(0));
    public static readonly DependencyProperty IsUnpackedStateProperty = DependencyProperty.Register("IsUnpackedState", typeof(bool), typeof(Tile), new PropertyMetadata(false));
    public static readonly DependencyProperty IsViewerExtendedProperty = DependencyProperty.Register("IsViewerExtended", typeof(bool), typeof(Tile), new PropertyMetadata(false));
    /// <summary>
    /// True while the auto-hide timer is counting; the timer tick sets it back to false.
    /// </summary>
    public static readonly DependencyProperty DisplayAutoHideControlsProperty = DependencyProperty.Register("DisplayAutoHideControls", typeof(bool), typeof(Tile), new PropertyMetadata(false));
    /// <summary>
    /// Static change callback that forwards to the instance; a DependencyObject that is not a Tile
    /// is ignored.
    /// </summary>
    private static void OnPropertyIsExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var tile = d as Tile;
      tile?.OnIsExpandedChanged();
    }

    /// <summary>
    /// Falls back to the unchanged base value when the object is not a Tile.
    /// </summary>
    private static object OnPropertyIsExpandedCoerceValue(DependencyObject d, object baseValue)
    {
      var tile = d as Tile;
      return tile?.OnIsExpandedCoerceValue((bool)baseValue) ?? baseValue;
    }

    private static void OnPropertyIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var tile = d as Tile;
      tile?.OnIsSelectedChanged();
    }

    private static object OnPropertyIsSelectedCoerceValue(DependencyObject d, object baseValue)
    {
      var tile = d as Tile;
      return tile?.OnIsSelectedCoerceValue((bool)baseValue) ?? baseValue;
    }

    /// <summary>
    /// The old state is unsubscribed before the new one is subscribed, so its handlers never keep
    /// calling into this tile, and OnStateChanged runs last so it sees the new state.
    /// </summary>
    private static void OnPropertyStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var tile = d as Tile;
      if (tile is not null)
      {
        tile.UnsubscribeState(e.OldValue as TileState);
        tile.SubscribeState(e.NewValue as TileState);
        tile.OnStateChanged();
      }
    }

    /// <summary>
    /// Keys are top-level plugin menu items whose children AddPlugin detached; values hold those
    /// children, which AppendContextualActions attaches again each time the menu opens.
    /// </summary>
    private readonly Dictionary<Control, IList<Control>> m_pluginMenuItems = new Dictionary<Control, IList<Control>>();
    /// <summary>
    /// Non-standalone viewers in ascending Priority order; filled by LoadPlugins and emptied in
    /// Dispose.
    /// </summary>
    private readonly ObservableCollection<ITileViewer> m_plugins = new ObservableCollection<ITileViewer>();
    /// <summary>
    /// Viewers whose runtime type carries StandaloneAttribute; a match among them takes the whole
    /// tile during ApplyContent.
    /// </summary>
    private readonly ObservableCollection<ITileViewer> m_standalonePlugins = new ObservableCollection<ITileViewer>();
    /// <summary>
    /// One presenter for each viewer that has supported a context at least once; viewers without an
    /// entry are skipped by every update, snapshot and key-forwarding path.
    /// </summary>
    private readonly Dictionary<ITileViewer, TilePluginContentPresenter> m_views = new Dictionary<ITileViewer, TilePluginContentPresenter>();
    /// <summary>
    /// Menu items inserted from the contextual actions service; they are taken out of the menu
    /// again the next time it opens.
    /// </summary>
    private readonly List<MenuItem> m_contextualActions = new List<MenuItem>();
    /// <summary>
    /// Background and Foreground are bound to the content of this sequencer, and it follows State
    /// through OnStateChanged.
    /// </summary>
    private readonly TileSequencer m_sequencer = new TileSequencer();
    private readonly ILogger m_logger;
    /// <summary>
    /// Set at the end of Initialize; after that ForceInProcess can no longer change.
    /// </summary>
    private bool m_isInitialized;
    /// <summary>
    /// Passed to each new presenter, and when true Initialize makes the overlay content control
    /// ignore the overlay.
    /// </summary>
    private bool m_forceInProcess;
    /// <summary>
    /// Current content group; ApplyContent unsubscribes the previous group before it subscribes the
    /// new one.
    /// </summary>
    private ITileContentGroup m_content;
    /// <summary>
    /// Last context passed to ApplyContent; BuildSupportedPlugins, including its delayed retries,
    /// tests viewers against whatever this holds at that moment.
    /// </summary>
    private ITilePluginContext m_context;
    /// <summary>
    /// Set to true when LoadPlugins finishes, even after an exception; OnWorkspaceConnected clears
    /// it so that the next GetPlugins call loads again.
    /// </summary>
    private bool m_arePluginsLoaded;
    /// <summary>
    /// Only stored, logged and read back through DiscardEvents here.
    /// </summary>
    private bool m_discardEvents;
    /// <summary>
    /// Looked up by key from the application resources; a missing resource leaves this null, and
    /// separators are then added without a style.
    /// </summary>
    private Style m_separatorStyle;

    /// <summary>
    /// When false, a double-click does not toggle expansion; Initialize sets it back to true.
    /// </summary>
    public bool IsExpandable { get; set; } = true;
    /// <summary>
    /// In seconds; each qualifying mouse move or wheel event restarts the countdown.
    /// </summary>
    private const int AutoHideControlsDelay = 5;

    /// <summary>
    /// Raised at the end of the deferred content update, but not when a standalone viewer takes the
    /// content.
    /// </summary>
    public event EventHandler? ContentApplied;
    public event EventHandler? IsExpandedChanged;

    public bool AllowUnpack
    {
      get { return (bool)GetValue(AllowUnpackProperty); }
      set { SetValue(AllowUnpackProperty, value); }
    }

    public bool AreAlarmsAvailable
    {
      get { return (bool)GetValue(AreAlarmsAvailableProperty); }
      set { SetValue(AreAlarmsAvailableProperty, value); }
    }

    public bool CanvasMode
    {
      get { return (bool)GetValue(CanvasModeProperty); }
      set { SetValue(CanvasModeProperty, value); }
    }

    /// <summary>
    /// Must be set before Initialize; afterwards the setter throws NotSupportedException, because
    /// presenters and overlay mode have already been chosen from the value.
    /// </summary>
    public bool ForceInProcess
    {
      get { return m_forceInProcess; }
      set
      {
        if (m_isInitialized)
        {
          throw new NotSupportedException("Cannot modify the InProcess mode because the tile is already initialized");
        }

        m_logger.TraceDebug("Force in-process changed from {0} to {1}", m_forceInProcess, value);
        m_forceInProcess = value;
      }
    }

    public bool IsDisconnected
    {
      get { return (bool)GetValue(IsDisconnectedPropertyKey.DependencyProperty); }
      private set { SetValue(IsDisconnectedPropertyKey, value); }
    }

    public bool IsDraggingOver
    {
      get { return (bool)GetValue(IsDraggingOverPropertyKey.DependencyProperty); }
      private set { SetValue(IsDraggingOverPropertyKey, value); }
    }

    public bool IsMouseOverEx
    {
      get { return (bool)GetValue(IsMouseOverExPropertyKey.DependencyProperty); }
      private set { SetValue(IsMouseOverExPropertyKey, value); }
    }

    public bool IsExpanded
    {
      get { return (bool)GetValue(IsExpandedProperty); }
      set { SetValue(IsExpandedProperty, value); }
    }

    public bool IsSelected
    {
      get { return (bool)GetValue(IsSelectedProperty); }
      set { SetValue(IsSelectedProperty, value); }
    }

    public bool IsUnpackedState
    {
      get { return (bool)GetValue(IsUnpackedStateProperty); }
      set { SetValue(IsUnpackedStateProperty, value); }
    }

    public bool IsViewerExtended
    {
      get { return (bool)GetValue(IsViewerExtendedProperty); }
      set { SetValue(IsViewerExtendedProperty, value); }
    }

    public bool DisplayAutoHideControls
    {
      get { return (bool)GetValue(DisplayAutoHideControlsProperty); }
      set { SetValue(DisplayAutoHideControlsProperty, value); }
    }

    public bool ShowTileNumber
    {
      get { return (bool)GetValue(ShowTileNumberProperty); }
      set { SetValue(ShowTileNumberProperty, value); }
    }

    public int TileNumber
    {
      get { return (int)GetValue(TileNumberProperty); }
      set { SetValue(TileNumberProperty, value); }
    }

    public TileSequencer Sequencer
    {
      get { return m_sequencer; }
    }

    public TileState State
    {
      get { return (TileState)GetValue(StateProperty); }
      set { SetValue(StateProperty, value); }
    }

    internal bool DiscardEvents
    {
      get { return m_discardEvents; }
      set
      {
        m_logger.TraceDebug("Discard events changed from {0} to {1}", m_discardEvents, value);
        m_discardEvents = value;
      }
    }

    /// <summary>
    /// The logger is created first because the property setters and handlers log through it.
    /// Background and Foreground follow the sequencer content's group brushes, and fall back to
    /// transparent and white when the path does not resolve, for example while there is no content.
    /// The instance is registered with MemoryProfiler here and removed again in the finalizer.
    /// </summary>
    public Tile()
    {
      m_logger = GlobalLogManager.CreateInstanceLogger(this);
      m_separatorStyle = Application.Current.Resources["PianoGlassMenuSeparator"] as Style;
      InitializeComponent();
      // Right-to-left cultures get a mirrored context menu.
      m_cmsMenu.FlowDirection = TLanguage.CultureFlowDirection;

      IsVisibleChanged += OnTileIsVisibleChanged;

      Binding binding = new Binding();
      binding.Source = m_sequencer;
      binding.FallbackValue = Brushes.Transparent;
      // Path resolves to Content.Background of the sequencer, where Content is read as a
      // TileContentGroup.
      binding.Path = PropertyPathBuilder.Build(ContentProperty, TileContentGroup.BackgroundProperty);
      binding.Mode = BindingMode.OneWay;
      SetBinding(BackgroundProperty, binding);

      Binding binding2 = new Binding();
      binding2.Source = m_sequencer;
      binding2.FallbackValue = Brushes.White;
      binding2.Path = PropertyPathBuilder.Build(ContentProperty, TileContentGroup.ForegroundProperty);
      binding2.Mode = BindingMode.OneWay;
      SetBinding(ForegroundProperty, binding2);

      // A second visibility handler keeps the external host's Visibility in step with the tile.
      IsVisibleChanged += OnIsVisibleChanged;
      MemoryProfiler.AddInstance(this);
    }

    /// <summary>
    /// Order matters: converters get the workspace before they can convert, the connection handler
    /// is attached before any connect event, and m_isInitialized is set last so that ForceInProcess
    /// can still be read and is already frozen once this returns.
    /// </summary>
    public override void Initialize(IWorkspace workspace)
    {
      m_logger.TraceDebug("Initializing");
      base.Initialize(workspace);

      // The identifier is passed unchanged to the feature availability manager.
      AreAlarmsAvailable = FeatureAvailabilityManager.Instance.IsAvailable(new string[] { "FA3AC66D-8B8D-426E-8C3E-3B7E46576E48" });

      // Initialize workspace converters
      foreach (var resource in Resources.Values)
      {
        // Only resources of type WorkspaceConverter are initialized; other resources are left
        // alone.
        WorkspaceConverter? converter = resource as WorkspaceConverter;
        converter?.Initialize(Workspace);
      }

      SubscribeToWorkspace();

      // The context menu lives in its own tree, so it gets the tile's name scope to resolve named
      // elements by name.
      NameScope.SetNameScope(m_cmsMenu, NameScope.GetNameScope(this));
      m_sequencer.Initialize(workspace, this);

      m_overlayHost.Initialize(workspace, this, m_tileContext);
      m_externalHost.Initialize(workspace, m_tileContext);

      // The configure-entity entry is always hidden on this tile.
      m_menuConfigureEntity.Visibility = Visibility.Collapsed;
      m_menuRecordIncident.Initialize(workspace, WorkspaceCommands.RecordIncident);
      m_menuToggleExpandTile.Initialize(workspace, WorkspaceCommands.ToggleExpandTile);
      m_menuToggleFullscreenTile.Initialize(workspace, WorkspaceCommands.ToggleFullscreenTile);
      m_menuToggleAlarm.Initialize(workspace, WorkspaceCommands.ToggleAlarmTracking);
      m_menuToggleEvent.Initialize(workspace, WorkspaceCommands.ToggleTracking);
      m_menuClearTile.Initialize(workspace, WorkspaceCommands.ClearTile);
      // Icons of the two tracking entries are removed after the command set-up.
      m_menuToggleAlarm.Icon = null;
      m_menuToggleEvent.Icon = null;
      m_menuNavigateBack.Initialize(workspace, WorkspaceCommands.NavigateBackTile);
      m_menuNavigateForward.Initialize(workspace, WorkspaceCommands.NavigateForwardTile);
      m_menuNavigateHome.Initialize(workspace, WorkspaceCommands.NavigateHomeTile);
      m_menuReload.Initialize(workspace, WorkspaceCommands.ReloadTile);
      m_menuPrevElement.Initialize(workspace, WorkspaceCommands.GotoPrevContentInCycle);
      m_menuNextElement.Initialize(workspace, WorkspaceCommands.GotoNextContentInCycle);
      m_menuTogglePack.Initialize(workspace, WorkspaceCommands.TogglePack);
      m_menuToggleCycling.Initialize(workspace, WorkspaceCommands.ToggleStartStopCycling);
      m_cmsMenu.Opened += OnContextMenuOpened;
      m_cmsMenu.Closed += OnContextMenuClosed;

      var config = UiApplicationConfigurationBase.GetCurrentConfiguration();
      // A missing configuration counts as not borderless.
      if ((config?.Presentation.BorderlessMode) ?? false)
      {
        m_tileBorder.BorderThickness = new Thickness(0);
        m_overlayContentControl.Margin = new Thickness(0);
        // Margin is a Thickness of -1 pixel to take into account the possible situation that the workspace 
        // is bigger than the resolution of the computer
        Margin = new Thickness(-1);
      }

      // With in-process hosting, whether forced or because the external process is turned off, the
      // overlay content control is told to ignore the overlay.
      if (ForceInProcess || !TilePluginConfiguration.Current.IsExternalProcessEnabled)
      {
        m_overlayContentControl.IgnoreOverlay = true;
      }

      IsExpandable = true;
      m_isInitialized = true;
      m_logger.TraceDebug("Initialized");
    }

    /// <summary>
    /// Reapplies the current State content to the plugins through the parameterless ApplyContent.
    /// </summary>
    public void ApplyPlugins()
    {
      m_logger.TraceDebug("Applying plugins");
      ApplyContent();
    }

    public void ApplyStateContent()
    {
      m_logger.TraceDebug("Applying state content");
      m_sequencer.ApplyStateContent();
    }

    /// <summary>
    /// Only the content is dropped; the State object stays attached, and any refresh then depends
    /// on the state's own handling of a null Content.
    /// </summary>
    public void Clear()
    {
      m_logger.TraceDebug("Clearing");
      if (State is not null)
      {
        State.Content = null;
      }
    }

    /// <summary>
    /// Applies TilePluginContext.Empty instead of building a context from Layout and State.
    /// </summary>
    public void ClearPlugins()
    {
      m_logger.TraceDebug("Clearing plugins");
      ApplyContent(TilePluginContext.Empty);
    }

    /// <summary>
    /// Called by OnWorkspaceConnected after content has been applied, so the overlay only reappears
    /// once the presenters have been refreshed.
    /// </summary>
    internal void Connect()
    {
      m_logger.TraceDebug("Connecting");
      IsDisconnected = false;
      m_overlayHost.Visibility = Visibility.Visible;
    }

    internal void Disconnect()
    {
      m_logger.TraceDebug("Disconnecting");
      IsDisconnected = true;
      // Hidden rather than Collapsed, so the overlay keeps its layout space while disconnected.
      m_overlayHost.Visibility = Visibility.Hidden;
    }

    public BitmapSource? GetSnapshot()
    {
      return GetSnapshot(true);
    }

    /// <summary>
    /// Size comes from the overlay host truncated to whole pixels, so 640.7×480.2 gives 640×480; a
    /// zero width or height returns null. Each presenter draws in the order that GetPlugins(All)
    /// returns, normal viewers first and then standalone ones, so later drawings land on top.
    /// Viewers without a presenter are skipped. The enforcePrivilege flag is passed to each
    /// presenter's DrawToImage.
    /// </summary>
    public BitmapSource? GetSnapshot(bool enforcePrivilege)
    {
      m_logger.TraceDebug("Getting snapshot");
      RenderTargetBitmap? snapshot = null;
      var height = (int)m_overlayHost.ActualHeight;
      var width = (int)m_overlayHost.ActualWidth;
      if (width > 0 && height > 0)
      {
        MemoryPressureHacking.ResetTimers();
        snapshot = new RenderTargetBitmap(width, height, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
        ICollection<ITileViewer> plugins = GetPlugins(TileViewerModes.All);
        var visual = new System.Windows.Media.DrawingVisual();
        using (var drawingContext = visual.RenderOpen())
        {
          foreach (ITileViewer plugin in plugins)
          {
            TilePluginContentPresenter? presenter;
            if (m_views.TryGetValue(plugin, out presenter))
            {
              presenter.DrawToImage(drawingContext, new Size(width, height), enforcePrivilege);
            }
          }
        }

        snapshot.Render(visual);
      }

      return snapshot;
    }

    /// <summary>
    /// When the external host reports that it did not reposition and a tile context exists, the
    /// context's RenderSize is set to the tile's current size so the internal overlay repaints. The
    /// overlay content control is repositioned and its visibility updated in either case.
    /// </summary>
    public void RepositionOverlay(bool forceRedraw = true)
    {
      m_logger.TraceDebug("Repositionning the overlay ({0})", forceRedraw ? "force redraw" : "not force redraw");
      if (!m_externalHost.Reposition(forceRedraw) && m_tileContext != null)
      {
        //we repaint internal overlay in the codeflow
        m_tileContext.RenderSize = new Size(ActualWidth, ActualHeight);
      }

      m_overlayContentControl.Reposition();
      m_overlayContentControl.UpdateVisibility();
    }

    public void RepaintOverlay()
    {
      m_logger.TraceDebug("Repainting the overlay");
      m_externalHost.RedrawChildWindows();
    }

    /// <summary>
    /// Throws on null input and returns null when no tile is found either directly or through an
    /// adorner.
    /// </summary>
    public static Tile? RetrieveTileFromVisualTree(DependencyObject element)
    {
      if (element == null)
      {
        throw new ArgumentNullException();
      }

      Tile? tile = element.FindAncestor<Tile>();

      // In Html mode for our own plugin, we have a adorner content presenter child control, which will hold the
      // parent relationship for us
      if (tile == null)
      {
        // Content hosted in an adorner has no Tile among its visual ancestors, so the search goes
        // on from the adorned element.
        OverlayAdornerContentPresenter? presenter = element.FindAncestor<OverlayAdornerContentPresenter>();
        if (presenter is not null && presenter.AdornedElement is not null)
        {
          tile = presenter.AdornedElement.FindAncestor<Tile>();
        }
      }

      return tile;
    }

    /// <summary>
    /// Nothing happens while the layout shows fullscreen video, and the new value is still coerced,
    /// so an unselected tile stays unexpanded.
    /// </summary>
    public void ToggleExpand()
    {
      if (!((TileLayout)Layout).IsFullscreenVideo)
      {
        IsExpanded = !IsExpanded;
      }
    }

    public void ToggleTracking()
    {
      if (State is not null)
      {
        State.IsTracking = !State.IsTracking;
      }
    }

    public override string ToString()
    {
      var friendlyName = GetType().Name;
      return $"{friendlyName} #{TileNumber}";
    }

    /// <summary>
    /// Plugins are loaded first because AppendContextualActions, which runs when the menu opens,
    /// relies on the plugin menu items gathered by AddPlugin. When manuallyOpen is false, only that
    /// loading takes place.
    /// </summary>
    public void ShowContextMenu(bool manuallyOpen)
    {
      m_logger.TraceDebug("Show context menu ({0})", manuallyOpen ? "manually open" : "no manually open");

      // We always ensure the tile plugins are loaded before showing the context menu to make sure all 'dynamic' menu items are present.
      EnsurePluginsLoaded();

      if (manuallyOpen)
      {
        m_cmsMenu.IsOpen = true;
      }
    }

    /// <summary>
    /// The fallback is 4/3, which is 1.333. Video content instead gives width divided by height, so
    /// 1920×1080 gives 1.777. An empty dimension gives 0, and that 0 is returned as is. Only a NaN
    /// quotient, such as 0/0, falls back to 4/3.
    /// </summary>
    public double GetDesiredRatio()
    {
      // 4/3 ratio by default
      double ratio = (double)4 / (double)3;
      double value = ratio;
      if (State is not null && State.Content is not null && State.Content.Current is not null)
      {
        // The content may request a specific ratio like 16/9
        if (State.Content.Current is IVideoContent content)
        {
          value = content.RenderingDimension.IsEmpty ? 0 : content.RenderingDimension.Width / content.RenderingDimension.Height;
        }
      }

      // Let's make sure the specified value is not NaN or anything weird.
      if (!double.IsNaN(value))
      {
        return value;
      }

      return ratio;
    }

    /// <summary>
    /// Handlers follow the State object; OnPropertyStateChanged pairs this call with
    /// UnsubscribeState on the previous value.
    /// </summary>
    private void SubscribeState(ITileState? state)
    {
      m_logger.TraceDebug("Subscribe to tile state. Is tile state null ? {0}", state is not null);
      if (state is not null)
      {
        state.IsExpandedChanged += OnStateIsExpandedChanged;
        state.IsSelectedChanged += OnStateIsSelectedChanged;
        state.IsTailingChanged += OnStateIsTailingChanged;
      }
    }

    private void UnsubscribeState(ITileState? state)
    {
      m_logger.TraceDebug("Unsubscribe to tile state. Is tile state null ? {0}", state is not null);
      if (state is not null)
      {
        state.IsExpandedChanged -= OnStateIsExpandedChanged;
        state.IsSelectedChanged -= OnStateIsSelectedChanged;
        state.IsTailingChanged -= OnStateIsTailingChanged;
      }
    }

    /// <summary>
    /// Called from Dispose so the workspace no longer holds a reference to this tile.
    /// </summary>
    private void UnsubscribeFromWorkspace()
    {
      m_logger.TraceDebug("Unsubscribe from workspace");
      Workspace.Connected -= OnWorkspaceConnected;
    }

    private void SubscribeToWorkspace()
    {
      m_logger.TraceDebug("Subscribe to workspace");
      Workspace.Connected += OnWorkspaceConnected;
    }

    /// <summary>
    /// The flag is raised only while ApplyContent runs, and it affects only the synchronous
    /// BuildSupportedPlugins pass, where already-created presenters stay marked supported and get a
    /// delayed retry. After the content is applied and the overlay is shown, the loaded flag is
    /// cleared so the next GetPlugins reads the components again. The finally block clears the flag
    /// even if applying throws.
    /// </summary>
    private void OnWorkspaceConnected(object? sender, LoggedOnEventArgs e)
    {
      m_logger.TraceDebug("Workspace connected.");
      try
      {
        m_workspaceJustConnected = true;
        ApplyContent();
        Connect();
        m_arePluginsLoaded = false;
      }
      finally
      {
        m_workspaceJustConnected = false;
      }
    }

    /// <summary>
    /// Rebuilds the dynamic part of the context menu in three steps: remove what the last opening
    /// added, insert contextual actions around the fixed entries, then insert plugin items or merge
    /// them into matching actions.
    /// </summary>
    private void AppendContextualActions()
    {
      int insertIndex;

      // Remove previous ones
      foreach (Control item in new List<Control>(EnumerableExtras.Cast<Control>(m_cmsMenu.Items)))
      {
        bool remove = false;
        if (m_contextualActions.Contains(item))
        {
          m_contextualActions.Remove((MenuItem)item);
          remove = true;
        }

        if (m_pluginMenuItems.Keys.Contains(item))
        {
          remove = true;
        }

        if (remove)
        {
          m_cmsMenu.Items.Remove(item);
          MenuItem? menuItem = item as MenuItem;
          if (menuItem is not null)
          {
            // Submenus are emptied so that plugin children can be attached again below without
            // already having a parent item.
            menuItem.Items.Clear();
          }
        }
      }

      // Rebuild
      IList<MenuItem> menu;
      insertIndex = 0;
      var cas = Workspace.Services.Get<IContextualActionsService>();
      if (cas is not null)
      {
        var context = new ContextualActions.TileContextualActionContext(this, State);

        // Actions with a negative priority go to the very top, in the order the service returns
        // them.
        menu = cas.BuildMenuItems(context, int.MinValue, -1);
        foreach (MenuItem item in menu)
        {
          m_cmsMenu.Items.Insert(insertIndex++, item);
          m_contextualActions.Add(item);
        }

        // Actions with a priority of zero or more start one slot above m_menuClearTile. If the
        // clear entry sits at index 7, insertion starts at 6, so they land before the entry that
        // was just above it. A result below zero, such as an index of 0 or a missing entry,
        // becomes 0.
        menu = cas.BuildMenuItems(context, 0, int.MaxValue);
        if (menu is not null)
        {
          insertIndex = m_cmsMenu.Items.IndexOf(m_menuClearTile) - 1;
          if (insertIndex < 0)
          {
            insertIndex = 0;
          }

          foreach (MenuItem item in menu)
          {
            m_cmsMenu.Items.Insert(insertIndex++, item);
            m_contextualActions.Add(item);
          }
        }
      }

      // Rebuild plugins' menu items.
      insertIndex = 0;
      // The index restarts at 0, so plugin items are placed above the contextual actions. A plugin
      // item whose Tag parses as the same Guid as a contextual action's Tag gives its children to
      // that action instead, behind a separator if the action already has children, and the plugin
      // item itself is not inserted.
      foreach (KeyValuePair<Control, IList<Control>> action in m_pluginMenuItems)
      {
        MenuItem? menuItem = action.Key as MenuItem;
        var alreadyAdded = false;
        if (menuItem is not null && action.Value.Count > 0)
        {
          Guid gMenu;
          if (Guid.TryParse(menuItem.Tag?.ToString(), out gMenu))
          {
            foreach (MenuItem item in m_contextualActions)
            {
              Guid gCtx;
              if (Guid.TryParse(item.Tag?.ToString(), out gCtx) && gMenu == gCtx)
              {
                if (item.Items.Count > 0)
                {
                  var separator = new Separator();
                  separator.Style = m_separatorStyle;
                  item.Items.Add(separator);
                }

                foreach (Control ctl in action.Value)
                {
                  item.Items.Add(ctl);
                }

                alreadyAdded = true;
                break;
              }
            }
          }
        }

        // Without a match, the stored children are attached to the plugin's own item, or nothing
        // is attached if the key is not a MenuItem, and the key is inserted at the top.
        if (!alreadyAdded)
        {
          if (menuItem is not null)
          {
            foreach (Control ctl in action.Value)
            {
              menuItem.Items.Add(ctl);
            }
          }

          m_cmsMenu.Items.Insert(insertIndex++, action.Key);
        }
      }

      //ensure duplicate separators are removed
      //but item is not yet rendered. Depends on Visibility and IsVisible change of items
      ContextMenuHelper.HideUselessSeparators(m_cmsMenu, true);
    }

    /// <summary>
    /// Builds the context from the given content instead of State.Content, keeping the current
    /// layout, state and tile context.
    /// </summary>
    internal void ApplyContent(ITileContentGroup content)
    {
      m_logger.TraceDebug("Applying content");
      var context = new TilePluginContext(Layout, State, content, m_tileContext);
      ApplyContent(context);
    }

    /// <summary>
    /// A null State gives a context whose content group is null, which the deferred update treats
    /// as clearing all presenters.
    /// </summary>
    protected override void ApplyContent()
    {
      m_logger.TraceDebug("Applying current content.");
      ITileContentGroup? content = null;
      if (State is not null)
      {
        content = State.Content;
      }

      TilePluginContext context = new TilePluginContext(Layout, State, content, m_tileContext);
      ApplyContent(context);
    }

    /// <summary>
    /// Existing presenters get PreUpdate synchronously, then the context and the content
    /// subscription are switched and presenters are created for supported viewers. The presenter
    /// updates themselves are queued on the dispatcher. An exception from a single viewer is shown
    /// in a message box and does not stop the others.
    /// </summary>
    protected override void ApplyContent(ITilePluginContext context)
    {
      if (m_logger.IsDebugEnabled)
      {
        m_logger.TraceDebug(new TraceEntry("Applying content...").SetDetailedMessage("Context details : {0}", context));
      }

      foreach (ITileViewer plugin in GetPlugins(TileViewerModes.All))
      {
        try
        {
          TilePluginContentPresenter? presenter;
          if (m_views.TryGetValue(plugin, out presenter))
          {
            presenter.PreUpdate();
          }
        }
        catch (Exception ex)
        {
          EmoMessageBox.ShowException(ex);
        }
      }

      // The context is stored before BuildSupportedPlugins because that method tests each viewer
      // against m_context.
      m_context = context;
      BuildSupportedPlugins();
      UnsubscribeContent(m_content);
      ITileContentGroup? content = context.ContentGroup;
      m_content = content;
      SubscribeContent(m_content);

      TileState? state = State;
      // The state size is only pushed when both truncated dimensions are nonzero and neither is
      // NaN, so an unmeasured tile does not write 0×0.
      if (State is not null && (int)ActualWidth != 0 && (int)ActualHeight != 0 && !Double.IsNaN(ActualWidth) && !Double.IsNaN(ActualHeight))
      {
        State.Size = new Size(ActualWidth, ActualHeight);
      }

      // The closure captures the local context, content and state, so a later ApplyContent call
      // does not change what this queued update applies.
      Action invoke = () =>
      {
        // With no content, every presenter, standalone or normal, is updated with the context so
        // they can all clear.
        if (content is null)
        {
          m_logger.TraceDebug("Applying content >> Clearing all plugin tiles because empty content.");
          foreach (ITileViewer viewer in GetPlugins(TileViewerModes.All))
          {
            TilePluginContentPresenter? presenter;
            if (m_views.TryGetValue(viewer, out presenter))
            {
              presenter.Update(context);
            }
          }
        }
        else
        {
          // First let's see if there is an applicable standalone plugin.
          foreach (ITileViewer viewer in GetPlugins(TileViewerModes.Standalone))
          {
            try
            {
              if (viewer.IsSupported(context))
              {
                m_logger.TraceDebug("Applying content >> Updating standalone plugin (type = {0}) to context.", viewer.Type);
                TilePluginContentPresenter? presenter;
                if (m_views.TryGetValue(viewer, out presenter))
                {
                  presenter.Update(context);
                }

                // This return ends the whole deferred action, so the state update and
                // ContentApplied below run only on the empty-content and normal-viewer paths.
                return;
              }
            }
            catch (Exception exception)
            {
              EmoMessageBox.ShowException(exception);
            }
          }

          m_logger.TraceDebug("Applying content >> Updating all plugins to context.");
          // Otherwise, we apply the content to all 'normal' plugins.
          foreach (ITileViewer viewer in GetPlugins(TileViewerModes.Normal))
          {
            try
            {
              TilePluginContentPresenter? presenter;
              if (m_views.TryGetValue(viewer, out presenter))
              {
                presenter.Update(context);
              }
            }
            catch (Exception exception)
            {
              EmoMessageBox.ShowException(exception);
            }
          }
        }

        if (state is not null)
        {
          m_logger.TraceDebug("Applying content >> Updating tile state.");
          state.Update(context);
        }

        if (ContentApplied is not null)
        {
          m_logger.TraceDebug("Applying content >> Raising ContentApplied event.");
          ContentApplied(this, EventArgs.Empty);
        }
      };
      // Queued at Loaded priority, so the presenters update after dispatcher work queued at higher
      // priorities.
      Dispatcher.BeginInvoke(invoke, System.Windows.Threading.DispatcherPriority.Loaded, new object[] { });
    }

    /// <summary>
    /// Standalone viewers are checked first, then normal ones; both lists go through the same
    /// support test.
    /// </summary>
    private void BuildSupportedPlugins()
    {
      m_logger.TraceDebug("Building supported plugins.");
      ICollection<ITileViewer> plugins = GetPlugins(TileViewerModes.Standalone);
      BuildSupportedPlugins(plugins);
      plugins = GetPlugins(TileViewerModes.Normal);
      BuildSupportedPlugins(plugins);
    }

    /// <summary>
    /// A supported viewer gets a presenter if it lacks one, and the presenter's IsSupported flag
    /// mirrors the result of the test. Right after a workspace connection, a viewer that fails the
    /// test but already has a presenter stays marked supported and is checked again about 10
    /// seconds later on the dispatcher. By then the connection flag is false, so a failure on that
    /// retry marks the presenter unsupported.
    /// </summary>
    private void BuildSupportedPlugins(IEnumerable<ITileViewer> viewers)
    {
      if (viewers == null)
      {
        throw new ArgumentNullException("viewers");
      }

      foreach (ITileViewer viewer in viewers)
      {
        try
        {
          var supported = false;
          if (viewer.IsSupported(m_context))
          {
            AddPlugin(viewer);
            supported = true;
          }
          else if (m_workspaceJustConnected && m_views.ContainsKey(viewer))
          {
            supported = true; //Maybe the plugin is supported for the Video Server settings but can't validate because not connected to the Directory
                              //We will retry in few seconds to revalidate the plugin
            GlobalWorkScheduler.QueueWorkItem(() =>
            {
              // The work scheduler fires off the UI thread, so the retry is marshalled back
              // through this tile's dispatcher.
              this.Dispatcher.BeginInvoke(new Action(() => BuildSupportedPlugins(viewer.ObjectToList())));
            }, 10 * 1000); //10 seconds
          }

          TilePluginContentPresenter? presenter;
          if(m_views.TryGetValue(viewer, out presenter))
          {
            presenter.IsSupported = supported;
          }
        }
        catch (Exception exception)
        {
          EmoMessageBox.ShowException(exception);
        }
      }
    }

    /// <summary>
    /// Loads at most once until OnWorkspaceConnected clears the flag.
    /// </summary>
    internal void EnsurePluginsLoaded()
    {
      if (!m_arePluginsLoaded)
      {
        LoadPlugins();
      }
    }

    /// <summary>
    /// Always returns a new list with the normal viewers before the standalone ones, so callers can
    /// remove presenters while they iterate.
    /// </summary>
    private ICollection<ITileViewer> GetPlugins(TileViewerModes modes)
    {
      EnsurePluginsLoaded();
      List<ITileViewer> plugins = new List<ITileViewer>();
      // With All, every bit is set, so both tests pass.
      if ((modes & TileViewerModes.Normal) == TileViewerModes.Normal)
      {
        plugins.AddRange(m_plugins);
      }

      if ((modes & TileViewerModes.Standalone) == TileViewerModes.Standalone)
      {
        plugins.AddRange(m_standalonePlugins);
      }

      return plugins;
    }

    /// <summary>
    /// Throws on null; a view counts as external only if it implements IExternalTileViewerView and
    /// reports the external view as enabled.
    /// </summary>
    private static bool IsExternalViewerPlugin(ITileViewerView view)
    {
      if (view == null)
      {
        throw new ArgumentNullException("view");
      }

      IExternalTileViewerView? externalViewerView = view as IExternalTileViewerView;
      return externalViewerView is not null && externalViewerView.IsExternalViewEnabled;
    }

    /// <summary>
    /// Inspects the runtime type of the plugin, inherited attributes included, so a subclass of a
    /// standalone plugin is standalone too.
    /// </summary>
    private static bool IsStandalonePlugin(ITilePlugin plugin)
    {
      if (plugin == null)
      {
        throw new ArgumentNullException("plugin");
      }

      return plugin.GetType().GetCustomAttributes(typeof(StandaloneAttribute), true).Length > 0;
    }

    /// <summary>
    /// Component viewers are sorted by ascending Priority and split into the standalone and normal
    /// lists, skipping any already present. An exception is logged as a warning and the loaded flag
    /// is still set, so a failed load is not retried until the next workspace connection. Timing
    /// goes to the diagnostic service when there is one.
    /// </summary>
    private void LoadPlugins()
    {
      m_logger.TraceDebug("Loading plugins.");
      if (m_cmsMenu != null)
      {
        // The menu binds against the tile, so its items can use tile properties.
        m_cmsMenu.DataContext = this;
      }

      var diagnosticService = Workspace?.Services.Get<IDiagnosticService>();
      var sw = new Stopwatch();
      try
      {
        if (diagnosticService is not null)
        {
          diagnosticService.EnterTraceScope(string.Format("Tile: Loading plugins of tile #{0}", TileNumber));
        }

        sw.Start();
        List<ITileViewer> list = new List<ITileViewer>();
        foreach (Lantedor.Workspace.Components.IComponent item in Workspace.Components[Components.TileViewBuilder])
        {
          if (item is ITileViewer component)
          {
            list.Add(component);
          }
        }

        // List.Sort is not stable, so viewers with equal priority may come out in any order.
        list.Sort((ITileViewer first, ITileViewer second) => first.Priority.CompareTo(second.Priority));
        foreach (ITileViewer item in list)
        {
          if (IsStandalonePlugin(item))
          {
            if (!m_standalonePlugins.Contains(item))
            {
              m_standalonePlugins.Add(item);
            }
          }
          else if (!m_plugins.Contains(item))
          {
            m_plugins.Add(item);
          }
        }
      }
      catch (Exception exception)
      {
        m_logger.TraceWarning(exception, "Exception while loading plugins.");
      }
      finally
      {
        m_arePluginsLoaded = true;
        sw.Stop();
        if (diagnosticService is not null)
        {
          diagnosticService.TraceFormat("Tile #{0}: plugins loaded (it took {1} ms)", TileNumber, sw.ElapsedMilliseconds);
        }

        if (diagnosticService is not null)
        {
          diagnosticService.ExitTraceScope();
        }
      }
    }

    /// <summary>
    /// Tracks the mouse only while the tile is visible and attached to a visual parent;
    /// OnTrackMouseMove depends on this registration.
    /// </summary>
    private void UpdateMouseTracking()
    {
      if (IsVisible && VisualParent is not null)
      {
        MouseTracker.StartTrackingMouse(this);
      }
      else
      {
        MouseTracker.StopTrackingMouse(this);
      }
    }

    private void OnContextMenuClosed(object sender, RoutedEventArgs routedEventArgs)
    {
      Mouse.Capture(this);
      ReleaseMouseCapture();
    }

    /// <summary>
    /// After rebuilding, the record-incident command is re-evaluated against the layout and the two
    /// tracking commands against the layout's selected state, so those entries show the current
    /// enabled state.
    /// </summary>
    private void OnContextMenuOpened(object sender, RoutedEventArgs routedEventArgs)
    {
      m_logger.TraceDebug("Opening context menu.");
      AppendContextualActions();
      ITileState? state = null;
      Lantedor.Synergis.Common.Interfaces.Tiles.ITileLayout? layout = Layout;
      if (layout is not null)
      {
        state = layout.SelectedState;
      }

      // after all items have been inserted ensure no duplicate separators
      ContextMenuHelper.HideUselessSeparators(m_cmsMenu);
      Workspace.CommandManager.InvalidateCommand(WorkspaceCommands.RecordIncident, layout);
      Workspace.CommandManager.InvalidateCommands(new Guid[] { WorkspaceCommands.ToggleTracking, WorkspaceCommands.ToggleAlarmTracking }, state);
    }

    /// <summary>
    /// Copies the new value to State before raising IsExpandedChanged, so listeners read a state
    /// that already agrees.
    /// </summary>
    private void OnIsExpandedChanged()
    {
      m_logger.TraceDebug("Is expanded changed from {0} to {1}.", State.IsExpanded, IsExpanded);
      State.IsExpanded = IsExpanded;
      if (IsExpandedChanged is not null)
      {
        IsExpandedChanged(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// An unselected tile is never expanded; setting IsExpanded to true on an unselected tile
    /// stores false.
    /// </summary>
    private bool OnIsExpandedCoerceValue(Boolean baseValue)
    {
      if (!IsSelected)
      {
        return false;
      }

      return baseValue;
    }

    /// <summary>
    /// Keyboard focus moves to the tile only when it becomes selected and its DataContext is an
    /// IMonitorContext whose monitor is the workspace's active monitor.
    /// </summary>
    private void OnIsSelectedChanged()
    {
      m_logger.TraceDebug("Is selected changed from {0} to {1}.", State.IsSelected, IsSelected);
      State.IsSelected = IsSelected;
      var isActiveMonitor = false;
      IMonitorContext? monitorContext = this.DataContext as IMonitorContext;
      if (monitorContext is not null)
      {
        isActiveMonitor = monitorContext.Monitor == Workspace.ActiveMonitor;
      }

      if (IsSelected && isActiveMonitor)
      {
        Keyboard.Focus(this);
      }
    }

    private bool OnIsSelectedCoerceValue(Boolean baseValue)
    {
      return State?.OnIsSelectedCoerceValue(baseValue) ?? baseValue;
    }

    /// <summary>
    /// The sequencer follows the new state. IsSelected is copied before IsExpanded because
    /// expansion is coerced to false while the tile is unselected.
    /// </summary>
    private void OnStateChanged()
    {
      if (m_logger.IsDebugEnabled)
      {
        m_logger.TraceDebug(new TraceEntry("State changed...").SetDetailedMessage("State changed from {0} to {1}.", m_sequencer.State, State));
      }

      m_sequencer.State = State;
      if (State is not null)
      {
        IsSelected = State.IsSelected;
        IsExpanded = State.IsExpanded;
      }
    }

    /// <summary>
    /// The timer is created on first use at Background priority on this tile's dispatcher. Stopping
    /// and starting it again restarts the full delay, so controls stay shown until the mouse has
    /// been idle for that long.
    /// </summary>
    private void StartAutoHideControlsTimer()
    {
      DisplayAutoHideControls = true;
      if (m_timerAutoHideControls is null)
      {
        m_timerAutoHideControls = new System.Windows.Threading.DispatcherTimer(TimeSpan.FromSeconds(AutoHideControlsDelay), System.Windows.Threading.DispatcherPriority.Background, OnTimerAutoHideControls, Dispatcher);
      }
      else
      {
        m_timerAutoHideControls.Stop();
      }

      m_timerAutoHideControls.Start();
    }

    /// <summary>
    /// Hides the controls and stops a running timer; a timer that was never created is left alone.
    /// </summary>
    private void StopAutoHideControlsTimer()
    {
      DisplayAutoHideControls = false;
      if (m_timerAutoHideControls is not null && m_timerAutoHideControls.IsEnabled)
      {
        m_timerAutoHideControls.Stop();
      }
    }

    private System.Windows.Threading.DispatcherTimer m_timerAutoHideControls;
    private bool m_workspaceJustConnected;

    /// <summary>
    /// Stopping inside the tick makes the timer fire once after each restart.
    /// </summary>
    void OnTimerAutoHideControls(object? sender, EventArgs e)
    {
      StopAutoHideControlsTimer();
    }

    /// <summary>
    /// Double-clicks on scroll bars, text boxes and buttons, or on any element inside them, are
    /// left to those controls. Any other double-click runs the toggle-expand command with the
    /// current content as its parameter and marks the event handled.
    /// </summary>
    protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
    {
      m_logger.TraceDebug("Mouse double-clicked.");
      base.OnMouseDoubleClick(e);
      if (!IsExpandable)
      {
        return;
      }

      var element = e.OriginalSource as FrameworkElement;
      if (element is not null)
      {
        // If we click on the scrollbar, we don't want to expand/shrink the tile.
        if (element.FindAncestor<ScrollBar>() is not null)
        {
          return;
        }

        // If we click on a text box base, we don't want to expand/shrink the tile.
        if (element.FindAncestor<TextBoxBase>() is not null)
        {
          return;
        }

        // If we click on a button, let's not do anything
        if (element.FindAncestor<ButtonBase>() is not null)
        {
          return;
        }
      }

      Workspace.CommandManager.ExecuteCommand(WorkspaceCommands.ToggleExpandTile, State.Content);
      e.Handled = true;
    }

    /// <summary>
    /// Focus is taken before base handling so that selection and keyboard focus stay on the same
    /// tile.
    /// </summary>
    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
      m_logger.TraceDebug("Mouse left button down.");
      // If we receive a mouse left button down, let's set the focus on that instance.
      // Otherwise the tile can be "selected" with the keyboard focus somewhere else without the user knowing it.
      // We don't want keyboard focus and "tile selection" to be separated, since there are currently no visual keyboard focus indicator on tiles.
      Focus();
      base.OnMouseLeftButtonDown(e);
    }

    /// <summary>
    /// The menu is loaded and opened, and the event marked handled, before base handling runs.
    /// </summary>
    protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
    {
      m_logger.TraceDebug("Mouse right button down.");
      ShowContextMenu(true);
      e.Handled = true;
      base.OnMouseRightButtonUp(e);
    }

    /// <summary>
    /// Exactly Control, with no other modifier, toggles selection, except that on an already
    /// selected tile a click that comes from inside a button, found by walking visual parents, is
    /// left alone. Any other press selects the tile. Nothing happens without a State.
    /// </summary>
    protected override void OnMouseDown(MouseButtonEventArgs e)
    {
      m_logger.TraceDebug("Preview mouse down.");
      base.OnMouseDown(e);
      TileState? state = State;
      if (state is null)
      {
        return;
      }

      if (Keyboard.Modifiers == ModifierKeys.Control)
      {
        if (State.IsSelected)
        {
          for (DependencyObject? dependencyObject = e.OriginalSource as DependencyObject; dependencyObject is not null; dependencyObject = VisualTreeHelper.GetParent(dependencyObject))
          {
            if (dependencyObject is ButtonBase)
            {
              return;
            }
          }
        }

        state.IsSelected = !State.IsSelected;
        return;
      }

      state.IsSelected = true;
    }

    /// <summary>
    /// Key releases that nothing has handled are forwarded to the view of the first entry that
    /// FirstOrDefault returns from m_views, if that view implements IKeyboardForwardable.
    /// </summary>
    protected override void OnPreviewKeyUp(KeyEventArgs e)
    {
      base.OnPreviewKeyUp(e);
      if (m_views.Count == 0)
      {
        return;
      }

      if (e.Handled)
      {
        return;
      }

      KeyValuePair<ITileViewer, TilePluginContentPresenter> viewer = m_views.FirstOrDefault();
      IKeyboardForwardable? keyboardForwardable = viewer.Value?.View as IKeyboardForwardable;
      keyboardForwardable?.ForwardKeyboardEvent(e);
    }

    /// <summary>
    /// Same selection rule as a mouse press, without the button check.
    /// </summary>
    protected override void OnPreviewTouchDown(TouchEventArgs e)
    {
      m_logger.TraceDebug("Preview touch down.");
      base.OnPreviewTouchDown(e);
      if (State is null)
      {
        return;
      }

      if (Keyboard.Modifiers == ModifierKeys.Control)
      {
        State.IsSelected = !State.IsSelected;
        return;
      }

      State.IsSelected = true;
    }

    /// <summary>
    /// While the tile context has no size, its render size is estimated as the available size minus
    /// the external host margins and the border thickness, clamped at zero: 400×300 with 1-pixel
    /// margins and border gives 396×296. The state always receives the full size, and the full size
    /// is also returned.
    /// </summary>
    protected override Size MeasureOverride(Size actualSize)
    {
      if ((int)m_tileContext.RenderSize.Width == 0 || (int)m_tileContext.RenderSize.Height == 0)
      {
        var width = actualSize.Width - (m_externalHost.Margin.Left + m_externalHost.Margin.Right + m_tileBorder.BorderThickness.Left + m_tileBorder.BorderThickness.Right);
        var height = actualSize.Height - (m_externalHost.Margin.Top + m_externalHost.Margin.Bottom + m_tileBorder.BorderThickness.Top + m_tileBorder.BorderThickness.Bottom);
        width = Math.Max(width, 0);
        height = Math.Max(height, 0);
        m_tileContext.RenderSize = new Size(width, height);
      }

      if (State is not null)
      {
        State.Size = actualSize;
      }

      return actualSize;
    }

    /// <summary>
    /// Reparenting can attach or detach the tile, so mouse tracking is checked again.
    /// </summary>
    protected override void OnVisualParentChanged(DependencyObject oldParent)
    {
      base.OnVisualParentChanged(oldParent);
      UpdateMouseTracking();
    }

    protected override void OnDragEnter(DragEventArgs e)
    {
      m_logger.TraceDebug("Drag enter.");
      ProcessDragEnter(e);
    }

    protected override void OnDragLeave(DragEventArgs e)
    {
      m_logger.TraceDebug("Drag leave.");
      IsDraggingOver = false;
    }

    protected override void OnDragOver(DragEventArgs e)
    {
      m_logger.TraceDebug("Drag over.");
      base.OnDragOver(e);
      ProcessDragEnter(e);
    }

    protected override void OnDrop(DragEventArgs e)
    {
      m_logger.TraceDebug("Drag drop.");
      ProcessDrop(e);
    }

    /// <summary>
    /// Effects start as None and only widen when every check passes. A missing proxy blocks the
    /// drag, a logged-on user without the change-tile-context privilege is blocked, and a proxy
    /// that is not logged on lets the checks go on. Locked or unpacked tiles refuse the drag.
    /// </summary>
    private void ProcessDragEnter(DragEventArgs e)
    {
      e.Effects = DragDropEffects.None;
      if (State is null)
      {
        m_logger.TraceInformation("The user dragged an object over a tile without a state.");
        return;
      }

      if (State.IsLocked)
      {
        e.Handled = true;
        return;
      }

      // If the user does not have the privilege to change Tile context, don't allow the drag.
      if (Workspace.Proxy is null || (Workspace.Proxy.IsLoggedOn && Workspace.Privileges.HasPrivilege(Privilege.ChangeTileContext) == false))
      {
        m_logger.TraceDebug("The user dragged an object over a tile which could not handle content.");
        e.Handled = true;
        return;
      }

      if (IsUnpackedState)
      {
        m_logger.TraceDebug("The user dragged an object over a tile which is in unpacked state.");
        return;
      }

      ITileContentGroup? content = DragDropHelper.ExtractContent(Workspace, e.Data);
      var layout = Layout;
      if (CanvasMode && layout != null)
      {
        DependencyObject? dragSource = DragDropHelper.ExtractDragSource(e.Data);
        ITileLayout? sourceLayout = DragDropHelper.ExtractSourceLayout(e.Data);
        // The drag is considered when the source is valid for this tile or comes from another
        // layout, and the layout supports the dragged content.
        if ((DragDropHelper.IsValidDragSource(this, dragSource) || !ReferenceEquals(sourceLayout, Layout)) && layout.IsContentSupported(content))
        {
          Tile? sourceTile = dragSource as Tile;
          bool isTargetTileCanvas = sourceTile != null && sourceTile.CanvasMode;
          // Alarm content, whether already here or being dragged in, is refused while the tile's
          // alarm is armed.
          if (State.Content is IAlarmContent || content is IAlarmContent)
          {
            if (State.IsAlarmArmed)
            {
              e.Handled = true;
              return;
            }
          }

          // Copy when the source is not a canvas tile or Control is held; otherwise move when the
          // source tile is empty or the layout can clear it; otherwise the drag is refused.
          if (!isTargetTileCanvas || (e.KeyStates & DragDropKeyStates.ControlKey) == DragDropKeyStates.ControlKey)
          {
            e.Effects = DragDropEffects.Copy;
          }
          else if (sourceTile!.State?.Content is null || layout.CanClearTile(sourceTile.State))
          {
            e.Effects = DragDropEffects.Move;
          }
          else
          {
            e.Handled = true;
            return;
          }

          if (e.Effects != DragDropEffects.None)
          {
            // Link is added to any allowed effect.
            e.Effects |= DragDropEffects.Link;
          }

          IsDraggingOver = true;
          e.Handled = true;
        }
      }
      else if (content is not null)
      {
        e.Effects = DragDropEffects.Copy;
        IsDraggingOver = true;
        e.Handled = true;
      }
    }

    /// <summary>
    /// Mirrors the checks of ProcessDragEnter. In canvas mode, content from a non-canvas source or
    /// dropped with Control is applied to this tile's slot, while a plain drop between canvas tiles
    /// moves the content. Outside canvas mode the extracted content becomes State.Content directly.
    /// </summary>
    private void ProcessDrop(DragEventArgs e)
    {
      if (State is null)
      {
        m_logger.TraceInformation("The user dropped an object over a tile which has a null state.");
        return;
      }

      if (State.IsLocked)
      {
        return;
      }

      if (IsUnpackedState)
      {
        m_logger.TraceDebug("The user dropped an object over an unpacked tile.");
        return;
      }

      // The tile number is read once and used both as the index into layout.States and as the
      // target slot.
      var tileNumber = TileNumber;
      ITileContentGroup? content = DragDropHelper.ExtractContent(Workspace, e.Data);
      var layout = Layout;
      if (CanvasMode && layout is not null)
      {
        if (layout.IsContentSupported(content))
        {
          Focus();
          Tile? sourceTile = DragDropHelper.ExtractDragSource(e.Data) as Tile;
          bool isTargetTileCanvas = sourceTile is not null && sourceTile.CanvasMode;
          //  On a move (without the Control Key down) we don't re-apply the content since we want to keep the
          //  original state and we don't want the currently bound plugins to be recreated. This also allows the content
          //  to update which was unable to re apply if it was already in that state.
          if ((!isTargetTileCanvas || e.KeyStates == DragDropKeyStates.ControlKey))
          {
            // An armed target slot takes dragged content only if it is not alarm content.
            if (!layout.States[tileNumber].IsAlarmArmed || content is not IAlarmContent)
            {
              m_logger.TraceDebug("Applying dragged content to layout.");
              // The selected state is saved before this tile is selected and the content is
              // applied to it.
              layout.SaveSelectedState();
              layout.SelectTile(tileNumber);
              TileLayout? tileLayout = layout as TileLayout;
              if (tileLayout is not null)
              {
                // A TileLayout also receives whether the source was not a canvas tile.
                tileLayout.ApplyContent(content, TileNumber, !isTargetTileCanvas);
              }
              else
              {
                layout.ApplyContent(content, TileNumber);
              }
            }
            else
            {
              m_logger.TraceDebug("Could not drag content to layout.");
            }
          }
          else
          {
            // The same layout with no incident being recorded on either tile allows a move. Alarm
            // content only moves into an unarmed slot, and a clone is applied instead when the
            // source slot is armed, so the source keeps its alarm. Content from another layout is
            // taken from that layout's selected state, which is then cleared.
            m_logger.TraceDebug("Dragging between tiles.");
            ITileLayout? sourceLayout = DragDropHelper.ExtractSourceLayout(e.Data);
            var isRecordingIncident = false;
            if (sourceTile is not null)
            {
              isRecordingIncident = sourceTile.State.IsRecordingIncident || State.IsRecordingIncident;
            }

            if (ReferenceEquals(sourceLayout, layout) && (isRecordingIncident == false))
            {
              if (content is IAlarmContent)
              {
                if (sourceLayout is not null && !sourceLayout.States[tileNumber].IsAlarmArmed)
                {
                  if (sourceLayout is not null && sourceLayout.States[sourceTile.TileNumber].IsAlarmArmed)
                  {
                    layout.ApplyContent(sourceTile.m_sequencer.Content.Clone(true), tileNumber);
                  }
                  else
                  {
                    layout.MoveContent(sourceTile.m_sequencer.Content, tileNumber);
                  }
                }
              }
              else
              {
                layout?.MoveContent(sourceTile!.m_sequencer.Content, tileNumber);
              }
            }
            else if (sourceLayout is not null && sourceLayout.SelectedState is not null)
            {
              layout.ApplyContent(sourceLayout.SelectedState.Content, tileNumber);
              sourceLayout.SelectedState.Content = null;
            }
          }

          // This tile's slot is selected once the drop has been handled.
          layout.SelectTile(tileNumber);
          e.Handled = true;
        }
        else if (m_logger.IsDebugEnabled)
        {
          m_logger.TraceDebug(new TraceEntry("The user dropped an object over a tile that does not support this content...").SetDetailedMessage("Layout is {0}, content is {1}", layout, content));
        }
      }
      else
      {
        State.Content = content;
        e.Handled = true;
      }

      IsDraggingOver = false;
    }

    /// <summary>
    /// Visibility decides whether the tile should receive tracked mouse moves.
    /// </summary>
    private void OnTileIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      m_logger.TraceDebug("Tile visiblity changed from {0} to {1}.", e.OldValue, e.NewValue);
      UpdateMouseTracking();
    }

    /// <summary>
    /// In canvas mode selection goes through the layout by tile number; otherwise the state is
    /// selected directly.
    /// </summary>
    private void OnTilePreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      if (CanvasMode)
      {
        Layout?.SelectTile(TileNumber);
      }
      else
      {
        TileState state = State;
        if (state is not null)
        {
          state.IsSelected = true;
        }
      }
    }

    /// <summary>
    /// Echoes state changes onto the tile property, where coercion still applies.
    /// </summary>
    private void OnStateIsExpandedChanged(object? sender, EventArgs e)
    {
      m_logger.TraceDebug("State is expanded changed from {0} to {1}.", IsExpanded, State.IsExpanded);
      IsExpanded = State.IsExpanded;
    }

    private void OnStateIsSelectedChanged(object? sender, EventArgs e)
    {
      m_logger.TraceDebug("State is selected changed from {0} to {1}.", IsSelected, State.IsSelected);
      IsSelected = State.IsSelected;
    }

    /// <summary>
    /// A tailing change reapplies the current state content to every plugin.
    /// </summary>
    private void OnStateIsTailingChanged(object? sender, EventArgs e)
    {
      m_logger.TraceDebug("State is tailing changed, updating content");
      ApplyContent();
    }

    /// <summary>
    /// Creates the view only once per viewer. A null view leaves no entry, so the viewer is tried
    /// again on the next build. External views are also hosted as child windows, and their
    /// DataContext is bound to the tile's. Top-level MenuItems in the view's context menu items
    /// have their children detached and stored for AppendContextualActions; controls that are not
    /// MenuItems are skipped.
    /// </summary>
    private void AddPlugin(ITileViewer plugin)
    {
      lock (m_views)
      {
        UIElement? pageView = ((IPage)Layout)?.View;
        if (!m_views.ContainsKey(plugin))
        {
          m_logger.TraceDebug("Adding plugin {0}", plugin.Name);
          ITileViewerView view = plugin.CreateView();
          if (view is not null)
          {
            TilePluginContentPresenter presenter = new TilePluginContentPresenter(plugin, view, ForceInProcess, pageView)
            {
              Margin = new Thickness(1)
            };

            if (IsExternalViewerPlugin(view))
            {
              m_externalHost.AddChildWindow(presenter);
              FrameworkElement? element = view as FrameworkElement;
              if (element is not null)
              {
                Binding binding = new Binding
                {
                  Source = this,
                  Path = new PropertyPath(DataContextProperty.Name)
                };
                element.SetBinding(DataContextProperty, binding);
              }
            }

            m_overlayHost.AddPlugin(plugin, presenter);
            m_views.Add(plugin, presenter);
            if (view.ContextMenuItems is not null)
            {
              foreach (Control ctl in view.ContextMenuItems)
              {
                if (!m_pluginMenuItems.ContainsKey(ctl))
                {
                  MenuItem? item = ctl as MenuItem;
                  if (item is not null)
                  {
                    List<Control> children = new List<Control>();
                    foreach (Control ctlChild in item.Items)
                    {
                      children.Add(ctlChild);
                    }

                    item.Items.Clear();
                    m_pluginMenuItems.Add(item, children);
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// The presenter is removed from the external host when its view is external and from the
    /// overlay host, the view is disposed when it implements IDisposable, and the entry is dropped.
    /// The plugin itself is disposed even without a presenter, and any exception it throws is
    /// ignored.
    /// </summary>
    private void RemovePlugin(ITileViewer plugin)
    {
      m_logger.TraceDebug("Removing plugin {0}", plugin.Name);
      lock (m_views)
      {
        TilePluginContentPresenter? presenter;
        if (m_views.TryGetValue(plugin, out presenter))
        {
          ITileViewerView view = presenter.View;
          // Remove according window
          if (IsExternalViewerPlugin(view))
          {
            m_externalHost.RemoveChildWindow(presenter);
          }

          m_overlayHost.RemovePlugin(presenter.Plugin);
          if (view is IDisposable)
          {
            ((IDisposable)view).Dispose();
          }

          m_views.Remove(plugin);
        }
      }

      try
      {
        plugin.Dispose();
      }
      catch (Exception)
      {
      }
    }

    #region Implementation of IMouseTrack
    /// <summary>
    /// Moves are ignored unless the tile sits in a window or inside a popup. Screen coordinates are
    /// tested against the tile's bounds, and a hit keeps the auto-hide controls shown.
    /// </summary>
    public void OnTrackMouseMove(System.Windows.Forms.MouseEventArgs e)
    {
      if (Window.GetWindow(this) == null && Tile.GetLogicalParent<Popup>(this) == null)
      {
        return;
      }

      if (IsLoaded && Visibility == Visibility.Visible && Parent is not null)
      {
        var pt = new Point(e.Location.X, e.Location.Y);
        IsMouseOverEx = IsInsideTile(pt);
        if (IsMouseOverEx)
        {
          //Show controls for x seconds.
          StartAutoHideControlsTimer();
        }
      }
    }

    /// <summary>
    /// Starts from the element's logical parent, not the element itself, and stops at the first
    /// ancestor of type T or a subclass; returns null at the root.
    /// </summary>
    public static T? GetLogicalParent<T>(DependencyObject p_oElement) where T : DependencyObject
    {
      DependencyObject d = p_oElement;
      Type typeFromHandle = typeof(T);
      do
      {
        d = LogicalTreeHelper.GetParent(d);
      }
      while (d is not null && (d.GetType() != typeFromHandle && !d.GetType().IsSubclassOf(typeFromHandle)));
      return d as T;
    }

    /// <summary>
    /// PointFromScreen throws InvalidOperationException when the tile is not connected to a
    /// presentation source, and that case counts as outside. Rect.Contains includes the edges, so a
    /// point at exactly (ActualWidth, ActualHeight) is inside.
    /// </summary>
    private bool IsInsideTile(Point pt)
    {
      try
      {
        Point point = PointFromScreen(pt);
        Rect rect = new Rect(0, 0, ActualWidth, ActualHeight);
        return rect.Contains(point);
      }
      catch (InvalidOperationException)
      {
      }

      return false;
    }

    public void OnTrackMouseButtonDown(System.Windows.Forms.MouseEventArgs e)
    {
    }

    public void OnTrackMouseButtonUp(System.Windows.Forms.MouseEventArgs e)
    {
    }

    public void OnTrackMouseButtonDoubleClick(System.Windows.Forms.MouseEventArgs e)
    {
    }

    /// <summary>
    /// Wheel movement only extends the controls when the last tracked move was inside the tile.
    /// </summary>
    public void OnTrackMouseWheel(int nDelta)
    {
      if (IsMouseOverEx)
      {
        StartAutoHideControlsTimer();
      }
    }
    #endregion

    /// <summary>
    /// The external host copies the tile's Visibility value, not IsVisible.
    /// </summary>
    private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      m_logger.TraceDebug("Visible changed from {0} to {1}", m_externalHost.Visibility, Visibility);
      m_externalHost.Visibility = Visibility;
    }

    /// <summary>
    /// Restores the default z-order when the mouse leaves, unless the tile is expanded.
    /// </summary>
    private void OnTileMouseLeave(object sender, MouseEventArgs e)
    {
      if (!IsExpanded)
      {
        Panel.SetZIndex(this, 0);
      }
    }

    /// <summary>
    /// A z-index of 99 draws a hovered, non-expanded tile above its neighbours.
    /// </summary>
    private void OnTileMouseEnter(object sender, MouseEventArgs e)
    {
      if (!IsExpanded)
      {
        Panel.SetZIndex(this, 99);
      }
    }

    /// <summary>
    /// Plugins are removed only if they were loaded, because GetPlugins would otherwise load them
    /// during disposal. Hosts are disposed and released, and setting State to null unsubscribes
    /// from the old state through the property callback.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      m_logger.TraceDebug("Disposing, {0}, {1}", disposing ? "disposing" : "", IsDisposed ? "already disposed" : "");
      if (disposing && !IsDisposed)
      {
        UnsubscribeFromWorkspace();
        if (m_arePluginsLoaded)
        {
          foreach (ITileViewer plugin in GetPlugins(TileViewerModes.All))
          {
            RemovePlugin(plugin);
          }
        }

        if (m_sequencer is not null)
        {
          m_sequencer.Dispose();
        }

        if (m_externalHost is not null)
        {
          m_externalHost.Dispose();
          m_externalHost = null;
        }

        if (m_overlayHost is not null)
        {
          m_overlayHost.Dispose();
          m_overlayHost = null;
        }

        State = null;
        m_contextualActions.Clear();
        m_plugins.Clear();
        m_standalonePlugins.Clear();
        m_views.Clear();
        if (m_cmsMenu is not null)
        {
          m_cmsMenu.Opened -= OnContextMenuOpened;
          m_cmsMenu.Closed -= OnContextMenuClosed;
          m_cmsMenu = null;
        }
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// The false argument skips all managed cleanup; only the profiler registration is removed
    /// here.
    /// </summary>
    ~Tile()
    {
      Dispose(false);
      MemoryProfiler.RemoveInstance(this);
    }

    /// <summary>
    /// All has every bit set, so the flag tests in GetPlugins succeed for both Normal and
    /// Standalone.
    /// </summary>
    [Flags]
    private enum TileViewerModes : uint
    {
      Normal = 1,
      Standalone = 2,
      All = uint.MaxValue
    }
  }
}
