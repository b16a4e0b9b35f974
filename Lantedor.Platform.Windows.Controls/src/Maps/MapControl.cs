using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Lantedor.Mapping;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Layers;
using Lantedor.Workspace.Options;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Geometry;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Mapping;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
using Lantedor.Platform.Interfaces.LicensePlateManagement;
using GMap.NET.MapProviders;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Windows.Data.Automation;
using System.ComponentModel;

namespace Lantedor.Platform.Windows.Controls.Maps
{
    using Images = Lantedor.Sentinel.Common.Enumerations.Images;
    /// <summary>
    /// Map control that hosts a map engine, an editable region overlay and a legend.
    /// </summary>
    public partial class MapControl : Lantedor.Mapping.MapControl
    {
        /// <summary>
        /// Identifies the Lantedor.Platform.Windows.Controls.Maps.MapControl.AutoLoadMapEngine dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoLoadMapEngineProperty = DependencyProperty.Register("AutoLoadMapEngine",
            typeof(bool), typeof(MapControl),
            new PropertyMetadata(true));

        /// <summary>
        /// Identifies the <see cref="IsMapLoadedProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsMapLoadedProperty = DependencyProperty.Register("IsMapLoaded", typeof(bool), typeof(MapControl));

        /// <summary>
        /// Identifies the <see cref="IsMapEngineLoadedProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsMapEngineLoadedProperty = DependencyProperty.Register("IsMapEngineLoaded", typeof(bool), typeof(MapControl), new PropertyMetadata(false));

        private const int InitialZoom = 10;

        private readonly ObservableCollection<LegendItem> m_legends = new ObservableCollection<LegendItem>();
        private MappingType m_currentMappingType;
        private readonly Dictionary<Guid, Lantedor.Platform.Interfaces.Maps.IMapObjectView> m_mapObjects = new Dictionary<Guid, Lantedor.Platform.Interfaces.Maps.IMapObjectView>();
        private bool m_isForwardingEvent;
        private Lantedor.Mapping.Interface.MapToolType m_mapTool;
        /// <summary>
        /// Holds a view area requested before the engine could show it. LatLngRectangle.Empty means
        /// nothing is pending.
        /// </summary>
        private Lantedor.Mapping.Interface.LatLngRectangle m_deferredViewArea = LatLngRectangle.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="MapControl"/> class.
        /// </summary>
        public MapControl() : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The event fired when the map engine setter is called
        /// </summary>
        protected override void OnMapEngineChanged()
        {
            base.OnMapEngineChanged();
            // A pending area is kept for the new engine: LoadMapEngine assigns it on a later
            // dispatcher pass, after a caller may have set ViewArea, and OnMapEngineMapLoaded applies it.
        }

        /// <summary>
        /// Called to trigger action when Map edit mode is ending.
        /// </summary>
        protected override void OnMapEndEditing()
        {
            base.OnMapEndEditing();
            // The overlay ends editing after the base has handled the end of edit mode.
            m_overlay.EndMapEdition();
        }

        /// <summary>
        /// Called when the Map engine ends zoom operation.
        /// </summary>
        /// <param name="sender">Event Sender.</param>
        /// <param name="e">Arguments associated with this event.</param>
        protected override void OnMapEngineEndZoom(object sender, System.EventArgs e)
        {
            base.OnMapEngineEndZoom(sender, e);
            // The overlay is redrawn after each zoom so regions match the new scale.
            m_overlay.RefreshSurface();
        }

        /// <summary>
        /// Called when the Map engine has completed loading the Map content.
        /// </summary>
        protected override void OnMapEngineMapLoaded()
        {
            base.OnMapEngineMapLoaded();
            // The overlay gets the loaded engine before it refreshes, then the control redraws.
            m_overlay.MapEngine = MapEngine;
            m_overlay.RefreshSurface();
            Refresh();
            InvalidateVisual();

            // This is set before the pending area is applied because the ViewArea setter only
            // reaches the engine when IsMapEngineLoaded is true. Otherwise the area would just be
            // stored again.
            IsMapEngineLoaded = true;

            var engine = MapEngine;
            if (!(m_deferredViewArea.Equals(LatLngRectangle.Empty)) && engine != null && engine.IsMapLoaded)
            {
                // The pending area is copied and cleared before it is assigned, so a view change
                // raised while it is applied finds nothing pending and does not apply it twice.
                var tempViewArea = m_deferredViewArea;
                m_deferredViewArea = LatLngRectangle.Empty;
                ViewArea = tempViewArea;
            }
        }

        /// <summary>
        /// Called when a mouse button was pressed over the map engine.
        /// </summary>
        /// <param name="sender">Mouse sender.</param>
        /// <param name="e">Triggered arguments.</param>
        protected override void OnMapEngineMouseDown(object sender, System.ComponentModel.HandledEventArgs e)
        {
            // Selections are cleared only when IsHitTestVisibleFalseForRegion is false. The base
            // handler is not called.
            if (!m_overlay.IsHitTestVisibleFalseForRegion())
            {
                m_overlay.ClearSelections(true);
            }
            OnOverlayVisibilityChange(false);
        }

        /// <summary>
        /// Called when the view of the current map engine is changed.
        /// </summary>
        /// <param name="sender">Event Sender.</param>
        /// <param name="e">Arguments associated with this event.</param>
        protected override void OnMapEngineViewChanged(object sender, System.EventArgs e)
        {
            base.OnMapEngineViewChanged(sender, e);
            var engine = MapEngine;

            // Second chance to apply a pending area, for when the engine had not finished loading
            // its map when OnMapEngineMapLoaded ran. Both flags must hold, or the setter would
            // only defer the area again.
            if (!(m_deferredViewArea.Equals(LatLngRectangle.Empty)) && IsMapEngineLoaded && engine != null && engine.IsMapLoaded)
            {
                var tempViewArea = m_deferredViewArea;
                m_deferredViewArea = LatLngRectangle.Empty;
                ViewArea = tempViewArea;
            }

            m_overlay.RefreshSurface();
            // Runs after any pending area is applied, so the layers get the area actually shown.
            LayersManager.SetViewArea(ViewArea);

            if (MapViewChanged != null)
            {
                MapViewChanged(sender, e);
            }
        }

        /// <summary>
        /// Called to trigger action when Map edit mode is starting.
        /// </summary>
        /// <param name="toolID">Tool guid passed when drawing polygon/rectangle region</param>
        protected override void OnMapStartEditing(Guid toolID)
        {
            base.OnMapStartEditing(toolID);
            m_overlay.BeginMapEdition(toolID);
        }

        private void OnBeginRegionInitialization(object sender, System.EventArgs e)
        {
            if (RegionBeginInitialization != null)
            {
                RegionBeginInitialization(this, e);
            }
        }

        private void OnMapOverlayPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ForwardMouseWheel(e);
        }

        protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
        {
            base.OnPreviewMouseWheel(e);

            // Forwarding may route the wheel event back through this control. The flag skips the
            // nested pass, and finally clears it even if forwarding throws.
            if (!m_isForwardingEvent)
            {
                try
                {
                    m_isForwardingEvent = true;
                    ForwardMouseWheel(e);
                }
                finally
                {
                    m_isForwardingEvent = false;
                }
            }
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);

            if (!m_isForwardingEvent)
            {
                try
                {
                    m_isForwardingEvent = true;
                    ForwardMouseWheel(e);
                }
                finally
                {
                    m_isForwardingEvent = false;
                }
            }
        }

        private void OnOverlayElementCreated(object sender, ElementCreatedEventArgs e)
        {
            if (RegionAdded != null)
            {
                RegionAdded(this, new RegionsEventArgs(e.Polygon));
            }
        }

        private void OnOverlayElementModified(object sender, ElementModifiedEventArgs e)
        {
            if (RegionModified != null)
            {
                RegionModified(this, new RegionsEventArgs(e.Polygon));
            }
        }

        private void OnOverlayElementRemoved(object sender, ElementRemovedEventArgs e)
        {
            if (RegionRemoved != null)
            {
                RegionRemoved(this, new RegionsEventArgs(e.Polygon));
            }
        }

        private void OnOverlayIsEditableChanged(object sender, System.EventArgs e)
        {
            if (m_overlay != null)
            {
                if (m_overlay.IsEditable)
                {
                    OnMapStartEditing();
                }
                else
                {
                    OnMapEndEditing();
                }
            }
        }

        private void OnOverlaySelectedItemChanged(object sender, System.EventArgs e)
        {
            if (RegionSelectionChanged != null)
            {
                // The overlay is passed as sender here and in the handler below, while the region
                // events pass this control.
                RegionSelectionChanged(sender, new ElementSelectedEventArgs(m_overlay.SelectedItemID));
            }
        }

        private void OnOverlaySelectionsCleared(object sender, System.EventArgs e)
        {
            if (RegionSelectionsCleared != null)
            {
                RegionSelectionsCleared(sender, e);
            }
        }

        private void OnProxyLoggedOn(object sender, LoggedOnEventArgs e)
        {
            // AutoLoadMapEngine defaults to true, so each logon reloads the default engine even
            // after Initialize was called with loadMapEngine false.
            if (AutoLoadMapEngine)
            {
                LoadMapEngine(Guid.Empty);
            }
        }

        private void OnSurfaceEditorPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape && MapTool == Lantedor.Mapping.Interface.MapToolType.PolygonSelection)
            {
                MapTool = Lantedor.Mapping.Interface.MapToolType.None;
                // Escape leaves polygon selection but stays unhandled, so other key handlers still
                // see it.
                e.Handled = false;
            }
        }

        #region public Method

        /// <summary>
        /// Adds the region to the map.
        /// </summary>
        /// <param name="guid">The GUID.</param>
        /// <param name="polygon">The polygon.</param>
        public void AddRegion(Guid guid, IPolygon polygon)
        {
            // Regions added from code always use the polygon tool id, whatever MapToolId holds.
            m_overlay.AddRegion(guid, polygon, MapToolIds.MapPolygonTool);
        }

        /// <summary>
        /// Clears the selected regions.
        /// </summary>
        public virtual void ClearSelectedRegions()
        {
            // Delegates to ClearRegions, not to ClearSelections as ClearSelection does.
            m_overlay.ClearRegions();
        }

        /// <summary>
        /// Clears the selection.
        /// </summary>
        public void ClearSelection()
        {
            m_overlay.ClearSelections(true);
        }

        /// <summary>
        /// Hides the legend.
        /// </summary>
        public void HideLegend()
        {
            m_legend.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Hides the regions.
        /// </summary>
        public void HideRegions()
        {
            m_overlay.Hide();
        }

        /// <summary>
        /// Initializes this manager
        /// </summary>
        public void Initialize(IWorkspace workspace)
        {
            // Same as passing true: the default engine is loaded at once.
            Initialize(workspace, true);
        }

        /// <summary>
        /// Initializes the control with the specified workspace.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="loadMapEngine">if set to <c>true</c> [load map engine].</param>
        public void Initialize(IWorkspace workspace, bool loadMapEngine)
        {
            if (workspace == null)
            {
                throw new ArgumentNullException("workspace");
            }

            // Workspace and Proxy are assigned first because subscribing and LoadMapEngine both
            // read them. Overlay events are hooked last.
            Workspace = workspace;
            Proxy = workspace.Proxy;
            SubscribeProxy();
            InitializeLegend();

            if (loadMapEngine)
            {
                LoadMapEngine(Guid.Empty);
            }

            SubscribeOverlayEvents();
        }

        public void SetLayersManager(MapLayerManager layerManager)
        {
            this.LayersManager = layerManager;
        }

        /// <summary>
        /// Initialize the view of the map
        /// </summary>
        public MapElevation InitializeView()
        {
            var mapElevation = new MapElevation();

            IBOSystemConfiguration systemConfiguration = Proxy.EntityManager.SystemConfiguration;
            if (systemConfiguration != null)
            {
                SystemConfigurationXml systemConfigurationXml = LicensePlateManagementHelper.GetLicensePlateManagementSettings(systemConfiguration);
                double lng = systemConfigurationXml.MapEngineSettings.InitialLongitude;
                double lat = systemConfigurationXml.MapEngineSettings.InitialLatitude;
                if (MapEngine != null)
                {
                    // A configured 0,0 counts as unset, so a map cannot open centred exactly
                    // there. The returned MapElevation keeps its defaults when nothing is
                    // configured or no engine is present.
                    if (lng != 0 || lat != 0)
                    {
                        mapElevation.Center = new Coordinate(lat, lng);
                        SetCenterAndZoomIn(mapElevation.Center, InitialZoom);
                        // The level comes from m_currentZoomLevel, the value the base recorded,
                        // not from the requested InitialZoom.
                        mapElevation.ZoomLevel = m_currentZoomLevel;
                    }
                }
            }
            return mapElevation;
        }

        /// <summary>
        /// Loads the mapping engine.
        /// </summary>
        public void LoadMappingEngine(MappingType mappingType)
        {
            // A call with the type already recorded does nothing. The type is recorded before
            // creation, so after a failed creation, calling again with the same type is also a
            // no-op. The field starts at the enum's default, so that value is ignored until
            // another type has been loaded.
            if (mappingType == m_currentMappingType)
            {
                return;
            }
            m_currentMappingType = mappingType;

            IDiagnosticService diagnostics = Workspace?.Services.Get<IDiagnosticService>();
            foreach (Type mapType in MappingHelper.Instance.MapEngineTypes)
            {
                MappingTypeAttribute[] attributes = (MappingTypeAttribute[])mapType.GetCustomAttributes(typeof(MappingTypeAttribute), false);
                // Only types with exactly one MappingTypeAttribute matching the request count. The
                // engine is still built from mappingType, not from mapType.
                if ((attributes.Length == 1) && (attributes[0].Type == mappingType))
                {
                    try
                    {
                        // Returns after the first engine that builds. On any failure, including
                        // the option cast below, the error is traced and the loop goes on to the
                        // next matching type.
                        IMapEngine mapEngine = MappingHelper.Instance.Create(Workspace, mappingType);
                        MapEngine = mapEngine;
                        IMapEngineOptions mapEngineOptions = mapEngine as IMapEngineOptions;
                        if (mapEngineOptions != null)
                        {
                            IOptionsExtension options = Workspace.Options["Visuals"];
                            if (options != null)
                            {
                                // The stored option must be a byte array. Any other type throws
                                // here and is handled by the catch.
                                byte[] optionsBinary = (byte[])options["MapEngineOptions"];
                                if (optionsBinary != null)
                                {
                                    mapEngineOptions.LoadOptions(optionsBinary);
                                }
                            }
                        }
                        // The overlay is pointed at the new engine at once instead of waiting for
                        // OnMapEngineMapLoaded.
                        m_overlay.MapEngine = MapEngine;
                        m_overlay.RefreshSurface();
                        return;
                    }
                    catch (Exception ex)
                    {
                        if (diagnostics != null)
                        {
                            diagnostics.Trace("Unable to build the desired mapping engine", ex);
                        }
                    }
                }
            }
        }

        /// <summary>Puts the views on the map (a view of an id already shown replaces it).</summary>
        public void Add(IEnumerable<Lantedor.Platform.Interfaces.Maps.IMapObjectView> views)
        {
            foreach (var view in views)
            {
                m_mapObjects[view.UniqueId] = view;
            }
        }

        /// <summary>Takes the view off the map.</summary>
        public void Remove(Lantedor.Platform.Interfaces.Maps.IMapObjectView view)
        {
            m_mapObjects.Remove(view.UniqueId);
        }

        /// <summary>Takes the object off the map when it is one of its views; other objects were never put on it.</summary>
        public void Remove(Lantedor.Synergis.Common.Interfaces.Mapping.IMapObject mapObject)
        {
            if (mapObject is Lantedor.Platform.Interfaces.Maps.IMapObjectView view)
            {
                Remove(view);
            }
        }

        /// <summary>
        /// Optimizes the map.
        /// </summary>
        public void OptimizeMap()
        {
            List<Coordinate> coordinates = m_overlay.GetRegionCoordinates();
            coordinates.AddRange(m_mapObjects.Values.Select(mapObject => mapObject.Location));
            OptimizeMap(coordinates);
        }

        /// <summary>
        /// Optimizes the map.
        /// </summary>
        /// <param name="coordinates">The coordinates.</param>
        public void OptimizeMap(List<Coordinate> coordinates)
        {
            if (MapEngine != null)
            {
                MapEngine.OptimizeMapView(coordinates);
            }
        }

        /// <summary>
        /// Removes the incomplete region.
        /// </summary>
        public void RemoveIncompleteRegion()
        {
            m_overlay.RemoveIncompleteRegion();
        }

        /// <summary>
        /// Removes the region.
        /// </summary>
        /// <param name="guid">The GUID.</param>
        public void RemoveRegion(Guid guid)
        {
            m_overlay.RemoveRegion(guid);
        }

        /// <summary>
        /// Removes the selected region.
        /// </summary>
        public void RemoveSelectedRegion()
        {
            m_overlay.RemoveSelectedRegion();
        }

        /// <summary>
        /// Selects the region.
        /// </summary>
        /// <param name="guid">The GUID.</param>
        public void SelectRegion(Guid guid)
        {
            m_overlay.SelectRegion(guid);
        }

        /// <summary>
        /// Sets the center and zoom in.
        /// </summary>
        /// <param name="center">The center.</param>
        /// <param name="zoomedInIncrements">The zoomed in increments.</param>
        public void SetCenterAndZoomIn(Coordinate center, double zoomedInIncrements)
        {
            // The center is set before the zoom level.
            SetCenter(center);
            SetZoomLevel(zoomedInIncrements);
        }

        /// <summary>
        /// Sets the provider.
        /// </summary>
        /// <param name="providerId">The provider id.</param>
        public void SetProvider(Guid providerId)
        {
            IMapProviderSupport engine = MapEngine as IMapProviderSupport;
            if (engine != null)
            {
                engine.SetProvider(providerId);
            }
        }

        /// <summary>
        /// Sets the provider.
        /// </summary>
        /// <param name="provider">The provider.</param>
        public void SetProvider(IMapProvider provider)
        {
            if (provider != null)
            {
                IMapProviderSupport engine = MapEngine as IMapProviderSupport;
                if (engine != null)
                {
                    engine.SetProvider(provider);
                }
            }
            else
            {
                // A null provider marks nothing as loaded. ViewArea assignments are deferred from
                // then on, until a map loads again.
                IsMapLoaded = false;
                IsMapEngineLoaded = false;
            }
        }

        /// <summary>
        /// Shows the legend.
        /// </summary>
        public void ShowLegend()
        {
            m_legend.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Shows the regions.
        /// </summary>
        public void ShowRegions()
        {
            m_overlay.Show();
        }

        #endregion public Method

        public BitmapSource GetScreenshot()
        {
            // Pixel size is the truncated layout size at 96 DPI, one pixel per device-independent
            // unit. A control that has not been laid out has zero size, which RenderTargetBitmap
            // rejects.
            var renderTargetBitmap = new RenderTargetBitmap((int)ActualWidth, (int)ActualHeight, 96d, 96d, PixelFormats.Pbgra32);
            renderTargetBitmap.Render(this);
            // Freezing lets the image be used from other threads.
            renderTargetBitmap.Freeze();
            return renderTargetBitmap;
        }

        /// <summary>
        /// Event that is raised when the view of the Map changes.
        /// </summary>
        public event EventHandler MapViewChanged;

        /// <summary>
        /// Event that is raised when the Map detects the addition of a new Region.
        /// </summary>
        public event EventHandler<RegionsEventArgs> RegionAdded;

        /// <summary>
        /// Event that is raised when the Map begins initializing a new Region.
        /// </summary>
        public event EventHandler RegionBeginInitialization;

        /// <summary>
        /// Event that is raised when the Map detects the modification an existing Region.
        /// </summary>
        public event EventHandler<RegionsEventArgs> RegionModified;

        /// <summary>
        /// Event that is raised when the Map detects the removal of an existing Region.
        /// </summary>
        public event EventHandler<RegionsEventArgs> RegionRemoved;

        /// <summary>
        /// Event raised when the selected Region changes.
        /// </summary>
        public event EventHandler<ElementSelectedEventArgs> RegionSelectionChanged;

        /// <summary>
        /// Event that is raised when the Map detects the removal of all Regions (in Edit mode).
        /// </summary>
        public event EventHandler RegionSelectionsCleared;

        /// <summary>
        /// Gets or sets a value indicating whether to auto load the map engine if proxy is available
        /// </summary>
        public bool AutoLoadMapEngine
        {
            get
            {
                return (bool)GetValue(AutoLoadMapEngineProperty);
            }
            set
            {
                SetValue(AutoLoadMapEngineProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a boolean indicating whether the current map supports editing
        /// </summary>
        public bool IsEditable
        {
            get
            {
                return m_overlay.IsEditable;
            }
            set
            {
                m_overlay.IsEditable = value;
            }
        }

        /// <summary>
        /// Gets or sets a boolean indicating whether the current map support the edit mode
        /// </summary>
        public bool IsInEditMode
        {
            get
            {
                return MapTool == Lantedor.Mapping.Interface.MapToolType.PolygonSelection;
            }
            // Setting false selects None even when some tool other than polygon selection was
            // active.
            set
            {
                if (value)
                {
                    MapTool = Lantedor.Mapping.Interface.MapToolType.PolygonSelection;
                }
                else
                {
                    MapTool = Lantedor.Mapping.Interface.MapToolType.None;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is map control initialized (Initialize was called).
        /// </summary>
        public bool IsMapControlInitialized
        {
            get
            {
                return Workspace != null;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is map engine loaded.
        /// </summary>
        public bool IsMapEngineLoaded
        {
            get
            {
                return (bool)GetValue(IsMapEngineLoadedProperty);
            }
            set
            {
                SetValue(IsMapEngineLoadedProperty, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is map loaded.
        /// </summary>
        public bool IsMapLoaded
        {
            get
            {
                return (bool)GetValue(IsMapLoadedProperty);
            }
            set
            {
                SetValue(IsMapLoadedProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the Guid of the MapTool to apply to editable region
        /// </summary>
        public Guid MapToolId { get; set; }

        /// <summary>
        /// Gets or sets the map tool.
        /// </summary>
        /// <value>
        /// The map tool.
        /// </value>
        public virtual Lantedor.Mapping.Interface.MapToolType MapTool
        {
            get
            {
                return m_mapTool;
            }
            set
            {
                // Assigning the current tool does nothing, so entering polygon selection twice
                // does not restart editing.
                if (m_mapTool != value)
                {
                    switch (value)
                    {
                        case Lantedor.Mapping.Interface.MapToolType.HeadingSelection:
                            Cursor = System.Windows.Input.Cursors.Cross;
                            break;

                        case Lantedor.Mapping.Interface.MapToolType.None:
                            Cursor = System.Windows.Input.Cursors.Arrow;
                            break;

                        // MapEngine must not be null when entering polygon selection. Editing
                        // starts with MapToolId, so set MapToolId first.
                        case Lantedor.Mapping.Interface.MapToolType.PolygonSelection:
                            MapEngine.HideDashboard();
                            OnMapStartEditing(MapToolId);
                            break;

                        default:
                            break;
                    }

                    // m_mapTool still holds the old tool here. It must be updated only after this
                    // check, or leaving polygon selection would never end editing or show the
                    // dashboard again.
                    if (m_mapTool == MapToolType.PolygonSelection && value != MapToolType.PolygonSelection)
                    {
                        OnMapEndEditing();
                        MapEngine.ShowDashboard();
                    }

                    m_mapTool = value;
                    // These flags are derived from the tool. HeadingSelection also sets the cross
                    // cursor above.
                    IsSettingHeading = value == MapToolType.HeadingSelection;
                    IsPinLayerActivated = value == MapToolType.DroppedPin;
                }
            }
        }

        /// <summary>
        /// Gets or sets the new element label.
        /// </summary>
        /// <value>
        /// The new element label.
        /// </value>
        public string NewElementLabel
        {
            get
            {
                return m_overlay.ActiveElementLabel;
            }
            set
            {
                m_overlay.ActiveElementLabel = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the map is currently being panned by the user.
        /// </summary>
        public bool IsPanning
        {
            get { return MapEngine.IsPanning; }
        }

        /// <summary>
        /// Gets and sets the view area to use when the map engine has been initialized.
        /// </summary>
        public Lantedor.Mapping.Interface.LatLngRectangle ViewArea
        {
            // Until the engine and its map are both ready, this returns the pending area, which
            // may be Empty.
            get
            {
                var viewArea = m_deferredViewArea;

                var engine = MapEngine;
                if (IsMapEngineLoaded && engine != null && engine.IsMapLoaded)
                {
                    viewArea = engine.GetViewArea(false);
                }

                return viewArea;
            }
            set
            {
                var engine = MapEngine;
                if (IsMapEngineLoaded && engine != null && engine.IsMapLoaded)
                {
                    Coordinate topLeft = value.TopLeft;
                    Coordinate BottomRight = value.BottomRight;
                    // The area is applied only when both corners are present and non-empty. An
                    // incomplete area on a loaded map is ignored.
                    if ((topLeft != (Coordinate?)null) && (BottomRight != (Coordinate?)null) && !topLeft.Equals(Coordinate.Empty) && !BottomRight.Equals(Coordinate.Empty))
                    {
                        engine.OptimizeMapView(new List<Coordinate> { topLeft, BottomRight });
                    }
                }
                else if (!(value.Equals(LatLngRectangle.Empty)))
                {
                    m_deferredViewArea = value;
                }
            }
        }

        /// <summary>
        /// Gets sets workspace object
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Gets or sets the proxy.
        /// </summary>
        /// <value>
        /// The proxy.
        /// </value>
        private IDatastoreProxy Proxy { get; set; }

        /// <summary>
        /// Gets the zoom level.
        /// </summary>
        public double ZoomLevel
        {
            get
            {
                return m_currentZoomLevel;
            }
        }

        private void ForwardMouseWheel(MouseWheelEventArgs e)
        {
            // Only unhandled events that started outside the engine's own visuals are forwarded,
            // since the engine already receives those. MapEngine must be set and be a
            // DependencyObject for the cast and check.
            if (!e.Handled)
            {
                var source = e.OriginalSource as Visual;
                if (source != null && !source.IsDescendantOf((DependencyObject)MapEngine))
                {
                    MapEngine.ForwardEvent(e);
                }
            }
        }

        private void InitializeLegend()
        {
            // Cleared first so calling Initialize again does not duplicate the legend entries.
            m_legends.Clear();
            Image image = new Image();
            image.Source = MapSymbolHelper.GetMapSymbol(ImageProvider.GetImageSource(Images.SmallImage.CameraIconNormal), ImageProvider.GetImageSource(Images.SmallImage.CameraPriorityIconNormal), Colors.LightGray, 0.9);
            m_legends.Add(new LegendItem(image, TLanguage.GetString(4680)));
            Image openDoor = new Image();
            openDoor.Source = MapSymbolHelper.GetMapSymbol(ImageProvider.GetImageSource(Images.SmallImage.DoorOpen), ImageProvider.GetImageSource(Images.SmallImage.DoorOpenPriority), Colors.LightGray, 0.9);
            m_legends.Add(new LegendItem(openDoor, TLanguage.GetString(4443)));
            Image closeDoor = new Image();
            closeDoor.Source = MapSymbolHelper.GetMapSymbol(ImageProvider.GetImageSource(Images.SmallImage.DoorNormal), ImageProvider.GetImageSource(Images.SmallImage.DoorPriority), Colors.LightGray, 0.9);
            m_legends.Add(new LegendItem(closeDoor, TLanguage.GetString(4442)));
            m_legendList.ItemsSource = m_legends;
        }

        /// <summary>
        /// Loads the map engine for the specified provider.
        /// </summary>
        /// <param name="providerGuid">The provider GUID.</param>
        public void LoadMapEngine(Guid providerGuid)
        {
            // Guid.Empty means the configured default provider. Workspace and Proxy must already
            // be set by Initialize.
            Guid providerId = providerGuid;

            if (providerId == Guid.Empty)
            {
                providerId = MappingHelper.Instance.GetDefaultProviderId(Proxy);
            }

            MappingType mapType = MappingHelper.Instance.FindMappingType(providerId);
            var mapEngine = MappingHelper.Instance.Create(Workspace, providerId);
            MappingHelper.ConfigureMapEngine(Workspace.Proxy, mapEngine);

            // Only the default provider path loads the Esri default map and later raises the GMap
            // maximum zoom to 25. An explicitly chosen provider keeps the engine's own settings.
            if (providerGuid == Guid.Empty)
            {
                var esriMapEngine = mapEngine as IEsriEngine;
                if (esriMapEngine != null)
                {
                    esriMapEngine.LoadDefaultMap();
                }
            }

            var gMapProvider = GMapProviders.List.FirstOrDefault(x => x.Id == providerId);

            if (mapEngine != null)
            {
                // The engine is assigned on a later dispatcher pass, so MapEngine still holds the
                // previous engine when this method returns.
                Action loadMap = delegate
                {
                    // IsMapLoaded turns true before the engine is assigned. IsMapEngineLoaded
                    // waits for OnMapEngineMapLoaded.
                    IsMapLoaded = true;
                    MapEngine = mapEngine;
                    if (mapType == MappingType.GMap)
                    {
                        if (gMapProvider != null)
                        {
                            SetProvider(providerId);
                            if (providerGuid == Guid.Empty)
                            {
                                MapEngine.SetMaxZoomLevel(25);
                            }
                        }
                    }
                };
                Dispatcher.BeginInvoke(loadMap);
            }
            else
            {
                // A null engine from Create falls back to the empty engine instead of leaving the
                // old one.
                LoadEmptyMapEngine();
            }
        }

        public void LoadEmptyMapEngine(bool missingProvider = false, bool isMapFederated = false)
        {
            // Both flags are cleared, so ViewArea values set while the empty engine is shown are
            // deferred.
            Action loadMap = delegate
            {
                IsMapLoaded = false;
                IsMapEngineLoaded = false;
                EmptyMapEngine emptyMapEngine = new EmptyMapEngine();
                emptyMapEngine.SetMissingProvider(missingProvider, isMapFederated);
                MapEngine = emptyMapEngine;
            };
            Dispatcher.BeginInvoke(loadMap);
        }

        /// <summary>
        /// Subscribes to the overlay events.
        /// </summary>
        private void SubscribeOverlayEvents()
        {
            m_overlay.ElementCreated += OnOverlayElementCreated;
            m_overlay.ElementModified += OnOverlayElementModified;
            m_overlay.ElementRemoved += OnOverlayElementRemoved;
            m_overlay.SelectionsCleared += OnOverlaySelectionsCleared;
            m_overlay.SelectedItemsChanged += OnOverlaySelectedItemChanged;
            m_overlay.IsEditableChanged += OnOverlayIsEditableChanged;
            m_overlay.BeginToolItemInitialization += OnBeginRegionInitialization;
        }

        /// <summary>
        /// Unsubscribes from overlay events.
        /// </summary>
        private void UnsubscribeOverlayEvents()
        {
            m_overlay.ElementCreated -= OnOverlayElementCreated;
            m_overlay.ElementModified -= OnOverlayElementModified;
            m_overlay.ElementRemoved -= OnOverlayElementRemoved;
            m_overlay.SelectionsCleared -= OnOverlaySelectionsCleared;
            m_overlay.SelectedItemsChanged -= OnOverlaySelectedItemChanged;
            m_overlay.IsEditableChanged -= OnOverlayIsEditableChanged;
            m_overlay.BeginToolItemInitialization -= OnBeginRegionInitialization;

            m_overlay.PreviewKeyDown -= OnSurfaceEditorPreviewKeyDown;
            m_overlay.PreviewMouseWheel -= OnMapOverlayPreviewMouseWheel;
        }

        /// <summary>
        /// Subscribes to Proxy events.
        /// </summary>
        private void SubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.LoggedOn += OnProxyLoggedOn;
            }
        }

        /// <summary>
        /// Unsubscribes from proxy events.
        /// </summary>
        private void UnsubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.LoggedOn -= OnProxyLoggedOn;
            }
        }

        protected override void FocusKeyBoardIfNecessary()
        {
            // Keyboard focus is not taken while a shape is being drawn.
            if (!m_overlay.IsInitializingShape)
                base.FocusKeyBoardIfNecessary();
        }

        // <inherited cref="OnCreateAutomationPeer"/>
        protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
        {
            // When automation peers are disabled, no peer is created.
            return AutomationPeerHelper.EnableAutomationPeers ? base.OnCreateAutomationPeer() : null;
        }

        #region Mixed Mode Support

        /// <summary>
        /// Attach and detach only swap the engine. Unlike Dispose, DetachMap does not dispose it,
        /// so the caller keeps ownership.
        /// </summary>
        internal void AttachMap(IMapEngine mapEngine)
        {
            MapEngine = mapEngine;
        }

        internal void DetachMap()
        {
            MapEngine = null;
        }

        #endregion Mixed Mode Support

        #region IDisposeable members

        /// <summary>
        /// IDispose method to release all ressources
        /// </summary>
        /// <param name="disposing">Indicates the component needs to free its managed and unmanaged ressources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The proxy's LoggedOn handler is removed so the proxy no longer reaches this
                // control.
                UnsubscribeProxy();
                if (m_overlay != null)
                {
                    UnsubscribeOverlayEvents();

                    // After disposal the overlay is gone, and members that use m_overlay throw.
                    m_overlay = null;
                }

                if (MapEngine != null)
                {
                    // The control disposes the engine it holds when it is disposed.
                    MapEngine.Dispose();
                    MapEngine = null;
                }
            }

            base.Dispose(disposing);
        }

        #endregion IDisposeable members

        /// <summary>
        /// A DependencyObject, so the legend template's bindings to Shape and Text can read these
        /// values.
        /// </summary>
        private class LegendItem : DependencyObject
        {
            /// <summary>
            /// Identifies the Lantedor.Platform.Windows.Controls.Maps.MapControl.LegendItem.Shape dependency property.
            /// </summary>
            public static readonly DependencyProperty ShapeProperty = DependencyProperty.Register("Shape", typeof(Image), typeof(LegendItem));

            /// <summary>
            /// Identifies the Lantedor.Platform.Windows.Controls.Maps.MapControl.LegendItem.Text dependency property.
            /// </summary>
            public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(LegendItem));

            public Image Shape { get { return (Image)GetValue(ShapeProperty); } set { SetValue(ShapeProperty, value); } }

            public string Text { get { return (string)GetValue(TextProperty); } set { SetValue(TextProperty, value); } }

            public LegendItem(Image shape, string text)
            {
                Shape = shape;
                Text = text;
            }
        }

        /// <summary>The layer laid over the map that holds the surface on which regions are drawn.</summary>
        public System.Windows.Controls.Panel Overlay => m_overlay?.Parent as System.Windows.Controls.Panel;
    

        private readonly List<IMapVisual> m_visuals = new List<IMapVisual>();

        /// <summary>Takes every view and every visual off the map.</summary>
        public void Clear()
        {
            m_mapObjects.Clear();
            m_visuals.Clear();
            InvalidateVisual();
        }

        /// <summary>Puts the visual on the map; it is drawn as a mark at its place from then on.</summary>
        public void AddAndRenderVisual(IMapVisual visual)
        {
            if (visual == null)
            {
                throw new ArgumentNullException(nameof(visual));
            }
            m_visuals.Add(visual);
            InvalidateVisual();
        }

        /// <summary>The map as shown now, with a mark drawn at the place of each visual that lies in the view.</summary>
        public ImageSource DrawToImage()
        {
            var screenshot = GetScreenshot();
            var drawing = new DrawingVisual();
            using (var context = drawing.RenderOpen())
            {
                context.DrawImage(screenshot, new Rect(0, 0, screenshot.PixelWidth, screenshot.PixelHeight));
                foreach (var visual in m_visuals)
                {
                    var pixel = MapEngine?.CoordinateToPixel(visual.Location);
                    if (pixel.HasValue)
                    {
                        context.DrawEllipse(Brushes.Red, new Pen(Brushes.White, 1), pixel.Value, 5, 5);
                    }
                }
            }
            var image = new RenderTargetBitmap(screenshot.PixelWidth, screenshot.PixelHeight, 96d, 96d, PixelFormats.Pbgra32);
            image.Render(drawing);
            image.Freeze();
            return image;
        }
    }
}
