using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Lantedor.Diagnostics.Logging;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Geometry;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Interfaces;
using Lantedor.Platform.Maps.Items;
using Lantedor.Platform.Maps.Logic.Cluster;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Synergis.Configuration.ApplicationSettings;
using Lantedor.Workspace;
using BubblePopup = Lantedor.Windows.Controls.BubblePopup;
using MapControl = Lantedor.Mapping.MapControl;

namespace Lantedor.Platform.Maps.Controls
{
    using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;
    /// <summary>
    /// Displays a map.
    /// </summary>
    public partial class MapHost : UserControl, IMapHost, IMapInstance, IWorkspaceExtension, IDisposable, IMapOverlaySupport, IEventLauncherSynchronize, IMapObjectsReference
    {
        #region Private fields

        /// <summary>
        /// This is the fallback delay used by DelayClusteringOnAdd when the application
        /// configuration gives none. It is not readonly in effect, because the static constructor
        /// reassigns it.
        /// </summary>
        private static readonly TimeSpan s_defaultInvalidateClusteredItemsDelay = TimeSpan.FromSeconds(15);

        // Dependency property fields
        private static readonly DependencyProperty AllowLayersModificationProperty = DependencyProperty.Register("AllowLayersModification", typeof(bool), typeof(MapHost), new PropertyMetadata(true));
        /// <summary>
        /// This property has no setter and no public key, so it keeps its default of false unless
        /// code inside the class sets it.
        /// </summary>
        private static readonly DependencyProperty BlindSpotDetectionEnabledProperty = DependencyProperty.Register("BlindSpotDetectionEnabled", typeof(bool), typeof(MapHost), new PropertyMetadata(false));
        /// <summary>
        /// These keys are registered read-only, so outside code can observe the values but cannot
        /// set them. Only the private setters that hold the key can change them.
        /// </summary>
        private static readonly DependencyPropertyKey DisplayedTileStatePropertyKey = DependencyProperty.RegisterReadOnly("DisplayedTileState", typeof(ITileState), typeof(MapHost), new PropertyMetadata(null, OnPropertyDisplayedTileStateChanged));
        private static readonly DependencyPropertyKey IsLoadingPropertyKey = DependencyProperty.RegisterReadOnly("IsLoading", typeof(bool), typeof(MapHost), new PropertyMetadata(false, OnIsLoadingPropertyChanged));
        public static readonly DependencyProperty IsZoomControlVisibleProperty = DependencyProperty.Register("IsZoomControlVisible", typeof(bool), typeof(MapHost), new PropertyMetadata(true));
        public static readonly DependencyProperty IsPresetsControlVisibleProperty = DependencyProperty.Register("IsPresetsControlVisible", typeof(bool), typeof(MapHost), new PropertyMetadata(true));
        public static readonly DependencyProperty IsNavigationControlVisibleProperty = DependencyProperty.Register("IsNavigationControlVisible", typeof(bool), typeof(MapHost), new PropertyMetadata(true));
        public static readonly DependencyProperty IsSmartClickControlVisibleProperty = DependencyProperty.Register("IsSmartClickControlVisible", typeof(bool), typeof(MapHost), new PropertyMetadata(true));
        public static readonly DependencyProperty IsSendToTilesControlVisibleProperty = DependencyProperty.Register("IsSendToTilesControlVisible", typeof(bool), typeof(MapHost), new PropertyMetadata(true));
        public static readonly DependencyProperty SendToTilesModeAvailableProperty = DependencyProperty.Register("SendToTilesModeAvailable", typeof(bool), typeof(MapHost), new PropertyMetadata(true));
        private static readonly DependencyPropertyKey LockDisplayPropertyKey = DependencyProperty.RegisterReadOnly("LockDisplay", typeof(bool), typeof(MapHost), new PropertyMetadata(false, OnLockDisplayPropertyChanged));
        private static readonly DependencyPropertyKey LockZoomPropertyKey = DependencyProperty.RegisterReadOnly("LockZoom", typeof(bool), typeof(MapHost), new PropertyMetadata(false, OnLockZoomPropertyChanged));
        /// <summary>
        /// The callback fires only on a real value change, so assigning the same map ID again does
        /// not reload the map.
        /// </summary>
        public static readonly DependencyProperty MapIdProperty = DependencyProperty.Register("MapId", typeof(Guid), typeof(MapHost), new PropertyMetadata(Guid.Empty, OnPropertyMapIdChanged));
        public static readonly DependencyProperty ParentMapIdProperty = DependencyProperty.Register("ParentMapId", typeof(Guid), typeof(MapHost), new PropertyMetadata(Guid.Empty, OnPropertyParentMapIdChanged));
        public static readonly DependencyProperty MaxZoomFactorProperty = DependencyProperty.Register("MaxZoomFactor", typeof(double), typeof(MapHost), new PropertyMetadata(10d));
        /// <summary>
        /// No metadata is given, so the default is 0.0.
        /// </summary>
        public static readonly DependencyProperty MinZoomFactorProperty = DependencyProperty.Register("MinZoomFactor", typeof(double), typeof(MapHost));
        /// <summary>
        /// The default List instance is created once and is shared by every MapHost that never sets
        /// SelectedItems. Mutating it in place on one host is seen by all the others. Also, the
        /// changed callback fires only when a different reference is assigned, not when the list is
        /// mutated in place.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register("SelectedItems", typeof(List<Guid>), typeof(MapHost), new PropertyMetadata(new List<Guid>(), OnPropertySelectedItemsChanged));
        /// <summary>
        /// The coerce callback runs before the changed callback. The value passed to
        /// OnPropertyViewAreaChanged may therefore differ from the one that was set.
        /// </summary>
        public static readonly DependencyProperty ViewAreaProperty = DependencyProperty.Register("ViewArea", typeof(LatLngRectangle), typeof(MapHost), new PropertyMetadata(default(LatLngRectangle), OnPropertyViewAreaChanged, OnPropertyViewAreaCoerceValue));
        public static readonly DependencyProperty IsMonitoringProperty = DependencyProperty.Register("IsMonitoring", typeof(bool), typeof(MapHost), new PropertyMetadata(false, OnPropertyIsMonitoringChanged));
        public static readonly DependencyProperty IsCalculatingItemsProperty = DependencyProperty.Register("IsCalculatingItems", typeof(bool), typeof(MapHost), new PropertyMetadata(false));
        public static readonly DependencyProperty SmartClickToggleEnabledProperty = DependencyProperty.Register("SmartClickToggleEnabled", typeof(bool), typeof(MapHost), new PropertyMetadata(false, OnPropertySmartClickEnabledChanged));
        public static readonly DependencyProperty SmartClickAvailableProperty = DependencyProperty.Register("SmartClickAvailable", typeof(bool), typeof(MapHost), new PropertyMetadata(false));
        public static readonly DependencyProperty AllowMapSelectionProperty = DependencyProperty.Register("AllowMapSelection", typeof(bool), typeof(MapHost), new PropertyMetadata(false));
        public static readonly DependencyProperty IsDashboardMapProperty = DependencyProperty.Register("IsDashboardMap", typeof(bool), typeof(MapHost), new PropertyMetadata(false));
        public static readonly DependencyProperty VisibleViewAreaProperty = DependencyProperty.Register("VisibleViewArea", typeof(LatLngRectangle), typeof(MapHost), new PropertyMetadata(default(LatLngRectangle)));
        public static readonly DependencyProperty IsScaleVisibleProperty = DependencyProperty.Register("IsScaleVisible", typeof(bool), typeof(MapHost), new PropertyMetadata(true));
        public static readonly DependencyProperty IsScaleEnabledProperty = DependencyProperty.Register("IsScaleEnabled", typeof(bool), typeof(MapHost), new PropertyMetadata(true));
        /// <summary>
        /// The default text is resolved once, when the type is initialised. A later language change
        /// does not update this default for new instances.
        /// </summary>
        public static readonly DependencyProperty ScaleIndicatorOptionContentProperty = DependencyProperty.Register("ScaleIndicatorOptionContent", typeof(string), typeof(MapHost), new PropertyMetadata(TLanguage.GetString(17313)));
        public static readonly DependencyProperty IsScaleIndicatorFeatureFlagOnProperty = DependencyProperty.Register("IsScaleIndicatorFeatureFlagOn", typeof(bool), typeof(MapHost), new PropertyMetadata(false));

        private readonly ILogger m_logger;
        private bool m_disposed;

        private IWorkspace m_workspace;
        private IDatastoreProxy m_proxy;
        private BubbleManager m_bubbleManager;
        private int m_milliseconds;

        private IMapEngine m_mapEngine;
        private DispatcherTimer m_timer;
        private int m_rightClickCount;
        private int m_clickCount;
        private Point m_mouseDownRightClickPosition;
        private Point m_mouseDownLeftClickPosition;
        private object m_mouseDownLeftClickOriginalSource;
        private MouseButton m_mouseDownLeftClickChangedButton;
        private NavigationMenu m_navigationMenu;
        private BubblePopup m_browserPopup;
        private bool m_mapObjectDetailsViewFeatureFlags;
        private bool m_isMapEngineLoadedLoadMapObjectsPending;
        private bool m_isQueryUpdatingMapObjects;
        private DispatcherTimer m_removeTimer;

        private Guid m_mapId;
        private Guid m_parentMapId;
        private LatLngRectangle m_viewArea;
        private double m_scaleFactor;
        private double m_zoomLevel;
        private double m_maxZoomLevel;
        private bool m_isReady;

        private IMapMonitoring m_mapMonitoring;
        private IMapService m_mapService;
        private IMapObjectBuilderService m_mapObjectBuilderService;

        private MapItemsDisplayOptimizer m_mapItemsDisplayOptimizer;
        private CancellationTokenSource m_queryCancellationTokenSource;

        private List<IFieldOfViewBlockingItem> m_walls;
        private bool m_ignoreEvents;
        private int m_lastInvalidateTick;
        private DispatcherTimer m_invalidateTimer;

        // Store "saved views" info between OnUnloaded and OnLoaded if the same map is reloaded. Restore its view and position.
        private bool m_applyPreviousViewOnLoaded;
        /// <summary>
        /// These are written on unload and read on the next load. They are applied only when the
        /// same map ID comes back, as flagged by m_applyPreviousViewOnLoaded.
        /// </summary>
        private MapViewXml m_previousView;
        private Guid m_previousMapId;

        // Map position might be changed before the map is fully loaded, keep track of this in order to restore position later.
        private LatLngRectangle? m_pendingViewArea = null;
        private bool m_lassoMode;
        private Point m_lassoInitialPosition;
        private bool m_isApplyingSelection;
        private bool m_isStandardLicense;
        private bool m_isMapEngineLoaded;
        private DispatcherTimer m_layerIsDislayedChangedTimer;

        private bool m_refreshCurrentMap;
        private readonly int m_clusterUntilZoomLevel;
        private Floors.MapFloorControl m_floorControl;
        private bool m_isMapLocked;

        /// <summary>
        /// The preset scale factors are listed in ascending order.
        /// </summary>
        private static readonly double[] DefaultScaleFactors = { 0.25, 1, 10, 60 };

        #endregion



        /// <summary>
        /// This is the size threshold used for the send-to-tiles layout.
        /// </summary>
        private const int MinMapSize = 350;

        private bool m_isSendToTilesMode;
        private bool m_isInSmartClickMode;
        private bool m_sendToTilesButtonWasPressed;
        private bool m_areaZoomButtonWasPressed;

        #region Constructor

        /// <summary>
        /// Static constructor
        /// </summary>
        static MapHost()
        {
            // Defaults are read once per process. When the current configuration is not a
            // UiApplicationConfigurationBase, IsPlatformIncidentsEnabled stays false and the
            // cluster delay stays at the 15 second field initializer.
            var configuration = ApplicationConfigurationBase.GetCurrentConfiguration() as UiApplicationConfigurationBase;
            if (configuration != null)
            {
                IsPlatformIncidentsEnabled = configuration.Maps.EnableIncidents;
                // The static constructor runs after the field initializers, so this overrides the
                // 15 second default. ClusterInvalidateDelay is read as whole or fractional
                // seconds, so a value of 0 makes DelayClusteringOnAdd report false even when it is
                // set to true.
                s_defaultInvalidateClusteredItemsDelay = TimeSpan.FromSeconds(configuration.Maps.ClusterInvalidateDelay);
            }
        }

        #endregion

        #region Properties

        private bool RequestMonitoringUpdate { get; set; }

        /// <summary>
        /// Gets/Seta a value indicating whether the layers are visible 
        /// </summary>
        public bool AllowLayersModification
        {
            get { return (bool)GetValue(AllowLayersModificationProperty); }
            set { SetValue(AllowLayersModificationProperty, value); }
        }

        /// <summary>
        /// Gets a value indicating whether blind spot detection is enabled.
        /// </summary>
        public bool BlindSpotDetectionEnabled
        {
            get { return (bool)GetValue(BlindSpotDetectionEnabledProperty); }
        }

        /// <summary>
        /// Gets or sets center.
        /// </summary>
        /// <value>
        /// The center.
        /// </value>
        public Coordinate Center
        {
            get { return m_geographicMapCanvas.CenterPoint; }
            set { m_geographicMapCanvas.CenterPoint = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Smart Click mode toggling is enabled.
        /// </summary>
        public bool SmartClickToggleEnabled
        {
            get { return (bool)GetValue(SmartClickToggleEnabledProperty); }
            set { SetValue(SmartClickToggleEnabledProperty, value); }
        }

        /// <summary>
        /// Gets or sets the geographic area to display in the map.
        /// </summary>
        public LatLngRectangle? InitialViewArea { get; set; }

        /// <summary>
        /// Gets whether it's a dashboard map.
        /// </summary>
        public bool IsDashboardMap
        {
            get { return (bool)GetValue(IsDashboardMapProperty); }
            set { SetValue(IsDashboardMapProperty, value); }
        }

        /// <summary>
        /// Gets whether the map engine has been loaded.
        /// </summary>
        public bool IsMapEngineReady { get; private set; }

        /// <summary>
        /// Gets or sets whether the Send to tiles mode is enabled.
        /// </summary>
        public bool IsSendToTilesMode
        {
            get
            {
                return m_isSendToTilesMode;
            }
            set
            {
                if (SendToTilesModeAvailable == false)
                {
                    return;
                }

                m_isSendToTilesMode = value;
                // Either mode shows the cross cursor. It returns to the default only when both
                // modes are off.
                Cursor = (m_isSendToTilesMode || m_isInSmartClickMode) ? Cursors.Cross : null;
            }
        }

        /// <summary>
        /// Gets or sets whether the Smart Click mode is enabled.
        /// </summary>
        public bool IsInSmartClickMode
        {
            // When the license is not standard this always reads false, whatever
            // m_isInSmartClickMode holds.
            get { return m_isInSmartClickMode && m_isStandardLicense; }
            set
            {
                // The comparison uses the gated getter, so without a standard license every set is
                // ignored. Repeating the current value is a no-op, which skips the tile loop.
                if (!m_isStandardLicense || IsInSmartClickMode == value)
                {
                    return;
                }

                // Tile bubbles stop taking hits while smart click is on, so clicks reach the map
                // instead of the tiles.
                foreach (var item in m_bubbleManager.TileBubbles)
                {
                    item.Value.TileBox.IsHitTestVisible = !value;
                }

                m_isInSmartClickMode = value;
                // Unlike IsSendToTilesMode, leaving smart click clears the cursor even if
                // send-to-tiles mode is still on.
                Cursor = (value) ? Cursors.Cross : null;

                if (value == false)
                {
                    // The cross and lasso visuals are hidden only on exit. Entering the mode
                    // leaves their visibility to other code.
                    Cross.Visibility = Visibility.Collapsed;
                    LassoRectangle.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the Smart Click mode is available in the toolbar.
        /// </summary>
        public bool SmartClickAvailable
        {
            get { return (bool)GetValue(SmartClickAvailableProperty); }
            set { SetValue(SmartClickAvailableProperty, value); }
        }

        /// <summary>
        /// Gets the displayed tile state.
        /// </summary>
        public ITileState DisplayedTileState
        {
            get { return (ITileState)GetValue(DisplayedTileStatePropertyKey.DependencyProperty); }
            private set { SetValue(DisplayedTileStatePropertyKey, value); }
        }

        /// <summary>
        /// Gets or sets whether map selection (with lasso) is allowed.
        /// </summary>
        public bool AllowMapSelection
        {
            get { return (bool)GetValue(AllowMapSelectionProperty); }
            set { SetValue(AllowMapSelectionProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether clustering is enabled in this map instance.
        /// </summary>
        public bool EnableClustering { get; set; }

        /// <summary>
        /// Gets or sets the current request entity
        /// </summary>
        public RequestedEntityContext RequestedEntity { get; set; }

        /// <summary>
        /// Gets or sets the current requested coordinate
        /// </summary>
        public Coordinate RequestedMapCenter { get; set; }

        /// <summary>
        /// Gets or sets the flag  RequestedNavigationFromMapItem
        /// </summary>
        public bool RequestedNavigationFromMapItem { get; set; }

        public bool IsLocateMeMode { get; set; }

        /// <summary>
        /// Gets whether the map items are being calculated. This will only return true when the calculation is executed on a background thread asynchronously.
        /// </summary>
        public bool IsCalculatingItems
        {
            get { return (bool)GetValue(IsCalculatingItemsProperty); }
            private set { SetValue(IsCalculatingItemsProperty, value); }
        }

        /// <summary>
        /// Gets whether the map is loading.
        /// </summary>
        public bool IsLoading
        {
            get { return (bool)GetValue(IsLoadingPropertyKey.DependencyProperty); }
            private set { SetValue(IsLoadingPropertyKey, value); }
        }

        /// <summary>
        /// Gets or sets whether the zoom control is visible.
        /// </summary>
        public bool IsZoomControlVisible
        {
            get { return (bool)GetValue(IsZoomControlVisibleProperty); }
            set { SetValue(IsZoomControlVisibleProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the presets control is visible.
        /// </summary>
        public bool IsPresetsControlVisible
        {
            get { return (bool)GetValue(IsPresetsControlVisibleProperty); }
            set { SetValue(IsPresetsControlVisibleProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the navigation control is visible.
        /// </summary>
        public bool IsNavigationControlVisible
        {
            get { return (bool)GetValue(IsNavigationControlVisibleProperty); }
            set { SetValue(IsNavigationControlVisibleProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the SmartClick control is visible.
        /// </summary>
        public bool IsSmartClickControlVisible
        {
            get { return (bool)GetValue(IsSmartClickControlVisibleProperty); }
            set { SetValue(IsSmartClickControlVisibleProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the SendToTiles control is visible.
        /// </summary>
        public bool IsSendToTilesControlVisible
        {
            get { return (bool)GetValue(IsSendToTilesControlVisibleProperty); }
            set { SetValue(IsSendToTilesControlVisibleProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether Send to Tiles mode is available for the user.
        /// </summary>
        public bool SendToTilesModeAvailable
        {
            get { return (bool)GetValue(SendToTilesModeAvailableProperty); }
            set { SetValue(SendToTilesModeAvailableProperty, value); }
        }

        /// <summary>
        /// Gets whether we should avoid the refresh of the entities. Use this property to avoid blinking if you create tiles
        /// on the map and want to prevent new refresh
        /// </summary>
        public bool LockDisplay
        {
            get { return (bool)GetValue(LockDisplayPropertyKey.DependencyProperty); }
            private set { SetValue(LockDisplayPropertyKey, value); }
        }

        /// <summary>
        /// Gets whether zoom level change is allowed.
        /// </summary>
        public bool LockZoom
        {
            get { return (bool)GetValue(LockZoomPropertyKey.DependencyProperty); }
            private set { SetValue(LockZoomPropertyKey, value); }
        }

        /// <summary>
        /// Gets or sets whether the map is in monitoring mode.
        /// </summary>
        public bool IsMonitoring
        {
            get { return (bool)GetValue(IsMonitoringProperty); }
            set { SetValue(IsMonitoringProperty, value); }
        }

        /// <summary>
        /// Gets if the current map is at maximum zoom level.
        /// </summary>
        private bool IsAtMaxZoomLevel
        {
            // An exact comparison against double.Epsilon means a zoom level only nearly equal to
            // the maximum counts as not at the maximum.
            get { return Math.Abs(m_zoomLevel - m_maxZoomLevel) < double.Epsilon; }
        }

        /// <summary>
        /// Gets the IMapLayerManager associated to this MapControl.
        /// </summary>
        public IMapLayerManager LayerManager
        {
            // This returns null while the canvas is not there yet. The other canvas-backed members
            // read the canvas without a null check.
            get { return m_geographicMapCanvas?.LayersManager; }
        }

        /// <summary>
        /// Gets the map control.
        /// </summary>
        public MapControl MapControl { get; private set; }

        /// <summary>
        /// Gets the map control UI context associated to this MapControl.
        /// </summary>
        public IMapControlContext MapControlContext { get; set; }

        /// <summary>
        /// Gets or sets the map ID.
        /// </summary>
        public Guid MapId
        {
            // SetCurrentValue is used instead of SetValue so that programmatic changes keep any
            // binding on MapId alive rather than replacing it with a local value.
            get { return (Guid)GetValue(MapIdProperty); }
            set { SetCurrentValue(MapIdProperty, value); }
        }

        /// <summary>
        /// Gets or sets the parent map ID. Only available after the map has been loaded, otherwise it will return Guid.Empty
        /// </summary>
        public Guid ParentMapId
        {
            // This uses SetCurrentValue for the same reason as MapId: an existing binding survives
            // programmatic updates.
            get { return (Guid)GetValue(ParentMapIdProperty); }
            set { SetCurrentValue(ParentMapIdProperty, value); }
        }

        /// <summary>
        /// Gets the map monitoring state.
        /// </summary>
        public IMapMonitoring Monitoring
        {
            get { return m_mapMonitoring; }
        }

        /// <summary>
        /// Gets the MapEngine (the core of the map logic).
        /// </summary>
        public IMapEngine MapEngine
        {
            get { return m_mapEngine; }
            // The old engine must be unsubscribed before the field is replaced. Otherwise its
            // handlers would keep firing into this host and would keep the host alive.
            private set
            {
                // Unsubscribe from the old one
                UnsubscribeMapEngine();

                m_mapEngine = value;

                // Subscribe to the new one
                SubscribeMapEngine();
            }
        }

        /// <summary>
        /// Gets the mini map.
        /// </summary>
        public IMiniMap MiniMap
        {
            get { return m_geographicMapCanvas.MiniMap; }
        }

        /// <summary>
        /// Gets if the mini map is currently visible.
        /// </summary>
        public bool IsMiniMapEnabled
        {
            get { return m_geographicMapCanvas.IsMiniMapEnabled; }
        }

        /// <summary>
        /// Gets or sets the maximum zoom factor.
        /// </summary>
        [Obsolete]
        public double MaxZoomFactor
        {
            get { return (double)GetValue(MaxZoomFactorProperty); }
            set { SetValue(MaxZoomFactorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minimum zoom factor.
        /// </summary>
        [Obsolete]
        public double MinZoomFactor
        {
            get { return (double)GetValue(MinZoomFactorProperty); }
            set { SetValue(MinZoomFactorProperty, value); }
        }

        /// <summary>
        /// Gets/Sets a value indicating if items has to be clustered before they are added or added one by one.
        /// </summary>
        public bool DelayClusteringOnAdd
        {
            // The delay itself encodes the flag: any positive delay means items are clustered in
            // batches, and zero means they are added one by one. No separate bool is kept, so
            // reading back true after setting true depends on the configured default delay being
            // greater than zero.
            get { return m_invalidateClusteredItemsDelay > TimeSpan.Zero; }
            // Setting true always picks the shared default delay, not a per-instance value.
            // Setting false forces zero.
            set { m_invalidateClusteredItemsDelay = value ? s_defaultInvalidateClusteredItemsDelay : TimeSpan.Zero; }
        }

        /// <summary>
        /// Gets the current scale factor on the map, given current zoom level and latitude center point (to account for Mercator projection distortion).
        /// </summary>
        public double ScaleFactor
        {
            // The factor depends on latitude because of Mercator distortion. The same zoom gives a
            // different scale at a different map centre.
            get { return GetScaleFactor(this.Center.Latitude); }
        }

        /// <summary>
        /// Gets or sets a collection of selected items.
        /// </summary>
        /// <value>The selected items.</value>
        public List<Guid> SelectedItems
        {
            get { return (List<Guid>)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        /// <summary>
        /// Gets whether the host must be synchronize with a event launcher instruction.
        /// </summary>
        public bool Synchronize
        {
            // This is always false, so this host never asks to follow event launcher instructions.
            get { return false; }
        }

        /// <summary>
        /// Gets or sets the view area to display on the map.
        /// </summary>
        /// <value>The view area.</value>
        public LatLngRectangle ViewArea
        {
            // SetCurrentValue keeps a ViewArea binding intact while the control moves the view
            // itself.
            get { return (LatLngRectangle)GetValue(ViewAreaProperty); }
            set { SetCurrentValue(ViewAreaProperty, value); }
        }

        /// <summary>
        /// Gets the zoom level on the map.
        /// </summary>
        public double Zoom
        {
            get { return m_zoomLevel; }
        }


        /// <summary>
        /// Platform incidents on Maps
        /// </summary>
        public static bool IsPlatformIncidentsEnabled { get; set; }

        /// <summary>
        /// Gets an instance the state of selected layer items.
        /// </summary>
        public ILayerSelection LayerSelection { get { return m_geographicMapCanvas; } }

        /// <summary>
        /// Get all walls on the map.
        /// </summary>
        private List<IFieldOfViewBlockingItem> Walls
        {
            get
            {
                // The walls are built once per cached list and are not rebuilt later while the
                // list is kept. If GetMap returns null, or the map has no walls, the cached list
                // is empty rather than null.
                if (m_walls == null)
                {
                    m_walls = new List<IFieldOfViewBlockingItem>();
                    var map = GetMap();
                    if (map?.WallInfo?.Walls != null)
                    {
                        foreach (var item in map.WallInfo.Walls)
                        {
                            m_walls.Add(new WallItem(item));
                        }
                    }
                }

                return m_walls;
            }
        }

        /// <summary>
        /// Checks if the MapHost is currently querying map objects.
        /// </summary>
        public bool IsQuerying { get; private set; }

        /// <summary>
        /// Gets the currently visible area of the map.
        /// The main difference with ViewArea is that this lat/lng rectangle only accounts for the visible map region, discounting the clipped region from the mini map (when shown).
        /// </summary>
        public LatLngRectangle VisibleViewArea
        {
            get { return (LatLngRectangle)GetValue(VisibleViewAreaProperty); }
            set { SetValue(VisibleViewAreaProperty, value); }
        }
        #endregion

        #region Properties Scale Indicator Features

        /// <summary>
        /// Gets or sets whether the scale indicator is visible.
        /// </summary>
        public bool IsScaleVisible
        {
            get { return (bool)GetValue(IsScaleVisibleProperty); }
            set { SetValue(IsScaleVisibleProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the scale option menu is enabled.
        /// </summary>
        public bool IsScaleEnabled
        {
            get { return (bool)GetValue(IsScaleEnabledProperty); }
            set { SetValue(IsScaleEnabledProperty, value); }
        }

        /// <summary>
        /// Gets or sets the scale indicator option menu content.
        /// </summary>
        public string ScaleIndicatorOptionContent
        {
            get { return (string)GetValue(ScaleIndicatorOptionContentProperty); }
            set { SetValue(ScaleIndicatorOptionContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether scale indicator feature flag is on.
        /// </summary>
        public bool IsScaleIndicatorFeatureFlagOn
        {
            get { return (bool)GetValue(IsScaleIndicatorFeatureFlagOnProperty); }
            set { SetValue(IsScaleIndicatorFeatureFlagOnProperty, value); }
        }

        #endregion

        #region Sendtotiles

        /// <inheritdoc cref="IMapHost.IsMapTooSmall"/>
        public bool IsMapTooSmall { get; set; }

        /// <summary>
        /// An unknown application type is handled the same as Sentinel.
        /// </summary>
        private bool IsSecurityDesk =>
            m_proxy.ApplicationType == ApplicationType.Sentinel ||
            m_proxy.ApplicationType == ApplicationType.Unknown;

        #endregion Sendtotiles

        #region Events

        /// <summary>
        /// Event raised when a map drag got started.
        /// </summary>
        public event CancelEventHandler BeginDrag;

        /// <summary>
        /// Event raised when a map drag stopped.
        /// </summary>
        public event EventHandler EndDrag;

        /// <summary>
        /// Event raised when the displayed tile state changes.
        /// </summary>
        public event EventHandler DisplayedTileStateChanged;

        /// <summary>
        ///  Event raised when the map changed.
        /// </summary>
        public event EventHandler<bool> MapChanged;

        /// <summary>
        ///  Event raised when the map selection changed.
        /// </summary>
        public event EventHandler SelectedMapChanged;

        /// <summary>
        /// Event raised when the map engine is done loading.
        /// </summary>
        public event EventHandler MapEngineReady;

        /// <summary>
        /// Event raised when the map is locked/unlocked.
        /// </summary>
        public event EventHandler MapLockChanged;

        /// <summary>
        /// Event raised when the layers are loaded.
        /// </summary>
        public event EventHandler LayersLoaded;

        /// <summary>
        /// Event raised when the layers configuration has changed.
        /// </summary>
        public event EventHandler LayersChanged;

        /// <summary>
        /// Gets raised when the MapControl has queried entities to display, and gives you a chance to override it with your own entities.
        /// </summary>
        /// <remarks>This event can be used to add a custom extra map layer to the map and to add custom map icons and decorators to them. Be sure to set the e.Handled property to true if you override the objects to stop default logic.</remarks>
        public event EventHandler<DisplayEntitiesEventArgs> OverrideDisplayEntities;

        /// <summary>
        /// Occurs when the selection has changed.
        /// </summary>
        public event EventHandler<GuidsEventArgs> SelectionChanged;

        /// <summary>
        /// Occurs when the view changed.
        /// </summary>
        public event EventHandler ViewChanged;

        /// <summary>
        /// Happens when a layer or entity type is about to be registered as displayable by the map.
        /// </summary>
        public event EventHandler<RefreshEntityFilterEventArgs> RefreshEntityFilter;

        /// <summary>
        /// Happens when map acknowledged it successfuly created map layers from backend information.
        /// </summary>
        public event EventHandler ViewsCreated;

        /// <summary>
        /// Raised when <see cref="M:Lantedor.Mapping.MapControl.RegisterMapObjects(System.String,System.Collections.Generic.IEnumerable{Lantedor.Mapping.IMapObject})" /> is called with a new collection, or when <see cref="M:Lantedor.Platform.Interfaces.Maps.IMapObjectsReference.AddMapObject(System.String,Lantedor.Mapping.IMapObject)" /> or <see cref="M:Lantedor.Platform.Interfaces.Maps.IMapObjectsReference.RemoveMapObject(System.String,Lantedor.Mapping.IMapObject)" /> are called.
        /// </summary>
        public event NotifyCollectionChangedEventHandler MapObjectsChanged;

        /// <summary>
        /// Raised when the tile view is closed.
        /// </summary>
        public event EventHandler TileClosed;

        /// <summary>
        /// Raised when the tile view is opened.
        /// </summary>
        public event EventHandler<ITileContent> TileOpened;

        /// <summary>
        /// Raised when the mini map visiblity has been changed.
        /// </summary>
        public event EventHandler MiniMapVisibilityChanged;

        /// <summary>
        /// Raised when a floor is displayed on the map.
        /// </summary>
        public event EventHandler<Guid> FloorChanged;

        #endregion
    }
}
