using System;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Layers;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Windows.Controls.Maps;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// A canvas showing a geographic map: it hosts a <see cref="MapControl"/> whose engine draws the
    /// map and whose layers hold the views of the map objects.
    /// </summary>
    public class GeographicMapCanvas : UserControl, IDisposable
    {
        /// <summary>
        /// The <see cref="IsScaleVisible"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsScaleVisibleProperty =
            DependencyProperty.Register(nameof(IsScaleVisible), typeof(bool), typeof(GeographicMapCanvas), new PropertyMetadata(true));

        private readonly MapLayerManager m_layersManager = new MapLayerManager();

        /// <summary>
        /// Initializes a new instance of the <see cref="GeographicMapCanvas"/> class.
        /// </summary>
        public GeographicMapCanvas()
        {
            MapControl = new MapControl { AutoLoadMapEngine = false };
            MapControl.SetLayersManager(m_layersManager);
            m_overlays = new Grid();
            var root = new Grid();
            root.Children.Add(MapControl);
            root.Children.Add(m_overlays);
            Content = root;
        }

        private readonly Grid m_overlays;
        private LatLngRectangle m_viewArea;
        private double m_zoomLevel;
        private Thickness m_controlsMargin;

        /// <summary>Raised when the map shown moves or is zoomed.</summary>
        public event EventHandler ViewChanged;

        /// <summary>Raised when the views selected on the map change.</summary>
        public event EventHandler SelectionChanged;

        /// <summary>Raised when the layers are cleared (the map is closed).</summary>
        public event EventHandler LayersReset;

        /// <summary>Raised when the layers of a map are loaded.</summary>
        public event EventHandler LayersLoaded;

        /// <summary>Raised when the map engine has been loaded.</summary>
        public event EventHandler MapEngineLoaded;

        /// <summary>Raised when the map objects must be queried again (see <see cref="RequestMapObjectsRefresh"/>).</summary>
        public event EventHandler RefreshMapObjectsRequested;

        /// <summary>Raised when <see cref="ControlsMargin"/> changes.</summary>
        public event EventHandler ControlsMarginChanged;

        /// <summary>
        /// Gets the elements shown on top of the map.
        /// </summary>
        public UIElementCollection ExtraTopMapOverlayControls => m_overlays.Children;

        /// <summary>
        /// Gets or sets whether a drag on the map draws the area to zoom on.
        /// </summary>
        public bool IsAreaZoomMode { get; set; }

        /// <summary>
        /// Gets or sets the area shown; setting it centres the map on the middle of the area.
        /// </summary>
        public LatLngRectangle ViewArea
        {
            get => m_viewArea;
            set
            {
                m_viewArea = value;
                MapControl.SetCenter(new Lantedor.Geometry.Coordinate(
                    (value.TopLeft.Latitude + value.BottomRight.Latitude) / 2,
                    (value.TopLeft.Longitude + value.BottomRight.Longitude) / 2));
                ViewChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the centre of the map; the area shown moves with it and keeps its size.
        /// </summary>
        public Lantedor.Geometry.Coordinate CenterPoint
        {
            get => new Lantedor.Geometry.Coordinate(
                (m_viewArea.TopLeft.Latitude + m_viewArea.BottomRight.Latitude) / 2,
                (m_viewArea.TopLeft.Longitude + m_viewArea.BottomRight.Longitude) / 2);
            set
            {
                var center = CenterPoint;
                var dLat = value.Latitude - center.Latitude;
                var dLng = value.Longitude - center.Longitude;
                m_viewArea = new LatLngRectangle(
                    new Lantedor.Geometry.Coordinate(m_viewArea.TopLeft.Latitude + dLat, m_viewArea.TopLeft.Longitude + dLng),
                    new Lantedor.Geometry.Coordinate(m_viewArea.BottomRight.Latitude + dLat, m_viewArea.BottomRight.Longitude + dLng));
                MapControl.SetCenter(value);
                ViewChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the zoom level of the map.
        /// </summary>
        public double ZoomLevel
        {
            get => m_zoomLevel;
            set
            {
                m_zoomLevel = value;
                MapControl.SetZoomLevel(value);
                ViewChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the room the controls drawn over the map take on each side.
        /// </summary>
        public Thickness ControlsMargin
        {
            get => m_controlsMargin;
            set
            {
                if (m_controlsMargin == value)
                {
                    return;
                }

                m_controlsMargin = value;
                ControlsMarginChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Asks the owner of the canvas to query the map objects again.
        /// </summary>
        public void RequestMapObjectsRefresh()
        {
            RefreshMapObjectsRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Tells the owner of the canvas that the selected views changed.
        /// </summary>
        public void NotifySelectionChanged()
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Closes the map shown: the layers are reset.
        /// </summary>
        public void Close()
        {
            CurrentMap = null;
            LayersReset?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Gets the control that shows the map.
        /// </summary>
        public MapControl MapControl { get; }

        /// <summary>
        /// Gets the control that shows the map, by the name the map host reads it under.
        /// </summary>
        internal MapControl m_mapCtl => MapControl;

        /// <summary>
        /// Gets the engine drawing the map, or null before one is loaded.
        /// </summary>
        public IMapEngine MapEngine => MapControl.MapEngine;

        /// <summary>
        /// Gets the manager of the map's layers.
        /// </summary>
        public MapLayerManager LayersManager => m_layersManager;

        /// <summary>
        /// Gets the map last loaded, or null.
        /// </summary>
        public IBOMap CurrentMap { get; private set; }

        /// <summary>
        /// Gets or sets whether the canvas is shown inside a designer (and not in monitoring).
        /// </summary>
        public bool IsInDesigner { get; set; }

        /// <summary>
        /// Gets or sets whether the scale of the map is shown.
        /// </summary>
        public bool IsScaleVisible
        {
            get => (bool)GetValue(IsScaleVisibleProperty);
            set => SetValue(IsScaleVisibleProperty, value);
        }

        /// <summary>
        /// Gives the map control the workspace; the engine is loaded with the first map.
        /// </summary>
        public void Initialize(IWorkspace workspace)
        {
            MapControl.Initialize(workspace, false);
        }

        /// <summary>
        /// Shows the map: the default engine is loaded the first time.
        /// </summary>
        public void Load(IBOMap map)
        {
            if (map == null)
            {
                throw new ArgumentNullException(nameof(map));
            }
            if (!MapControl.IsMapEngineLoaded)
            {
                MapControl.LoadMapEngine(Guid.Empty);
                MapEngineLoaded?.Invoke(this, EventArgs.Empty);
            }
            CurrentMap = map;
            LayersLoaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Takes the view of a map object off the map.
        /// </summary>
        public void Remove(IMapObjectView view)
        {
            MapControl.Remove(view);
        }

        /// <summary>
        /// Releases the map.
        /// </summary>
        public void Dispose()
        {
            CurrentMap = null;
            MapControl.Dispose();
        }
    }
}
