using System;
using System.Linq;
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
    public class GeographicMapCanvas : UserControl, IDisposable, Lantedor.Platform.Maps.Interfaces.ILayerSelection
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
                MapControl.SetCenter(value.Center);
                ViewChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the centre of the map; the area shown moves with it and keeps its size.
        /// </summary>
        public Lantedor.Geometry.Coordinate CenterPoint
        {
            get => m_viewArea.Center;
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
            m_workspace = workspace;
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

        private IWorkspace m_workspace;
        private double m_scaleFactor = double.NaN;
        private readonly System.Collections.Generic.Dictionary<Guid, bool> m_savedLayersDisplay = new System.Collections.Generic.Dictionary<Guid, bool>();

        /// <summary>Gets the views selected on the map.</summary>
        public System.Collections.Generic.IList<IMapObjectView> SelectedItems { get; } = new System.Collections.Generic.List<IMapObjectView>();

        /// <summary>Gets whether the mouse is over one of the controls drawn on top of the map.</summary>
        public bool IsMouseOverControls => m_overlays.IsMouseOver;

        /// <summary>Gets the mini map of the canvas; null while the canvas shows none.</summary>
        public IMiniMap MiniMap { get; private set; }

        /// <summary>Gets whether the mini map is shown.</summary>
        public bool IsMiniMapEnabled => MiniMap?.IsVisible == true;

        /// <summary>Gets the scale factor last given by <see cref="UpdateScaleFactorAndRefreshScaleIndicator"/>.</summary>
        public double ScaleFactor => m_scaleFactor;

        /// <summary>Gets whether the scale indicator may be shown (the scale of the map is known).</summary>
        public bool IsScaleEnabled { get; private set; }

        /// <summary>Gets the WMS provider configuration last given to <see cref="RecreateWmsProvider"/>.</summary>
        public Lantedor.Mapping.Engine.GreatMaps.Providers.Wms.WmsProviderConfiguration WmsConfiguration { get; private set; }

        /// <summary>Gets the credentials of the WMS provider last given to <see cref="RecreateWmsProvider"/>.</summary>
        public System.Net.ICredentials WmsCredentials { get; private set; }

        /// <inheritdoc />
        public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy Proxy => m_workspace?.Proxy;

        /// <inheritdoc />
        public Guid MapId => CurrentMap?.EntityGuid ?? Guid.Empty;

        /// <summary>The view shown now: its centre, scale and area.</summary>
        public MapViewXml GetDefaultView()
        {
            return new MapViewXml(CenterPoint, m_scaleFactor, m_viewArea);
        }

        /// <summary>
        /// Shows the saved view: a previous view comes back as it was; a default view is widened to
        /// the shape of the canvas.
        /// </summary>
        public void ApplyDefaultView(MapViewXml defaultView, bool isPreviousView = false)
        {
            if (defaultView == null)
            {
                return;
            }
            if (!double.IsNaN(defaultView.ScaleFactor))
            {
                m_scaleFactor = defaultView.ScaleFactor;
            }
            ViewArea = isPreviousView ? defaultView.ViewArea : ComputeAdjustedViewArea(defaultView.ViewArea, false);
        }

        /// <summary>
        /// The area to show so that <paramref name="viewArea"/> fits the canvas: the area is widened
        /// in one direction to the canvas's proportions, and with <paramref name="excludeControlsMargin"/>
        /// also by the room the controls take, so that the whole area stays clear of them.
        /// </summary>
        public LatLngRectangle ComputeAdjustedViewArea(LatLngRectangle viewArea, bool excludeControlsMargin)
        {
            var width = ActualWidth;
            var height = ActualHeight;
            var left = 0.0;
            var top = 0.0;
            if (excludeControlsMargin)
            {
                left = m_controlsMargin.Left;
                top = m_controlsMargin.Top;
                width -= m_controlsMargin.Left + m_controlsMargin.Right;
                height -= m_controlsMargin.Top + m_controlsMargin.Bottom;
            }
            if (width <= 0 || height <= 0)
            {
                return viewArea;
            }

            var north = viewArea.TopLeft.Latitude;
            var west = viewArea.TopLeft.Longitude;
            var latSpan = north - viewArea.BottomRight.Latitude;
            var lngSpan = viewArea.BottomRight.Longitude - west;
            if (latSpan <= 0 || lngSpan <= 0)
            {
                return viewArea;
            }

            // Degrees per pixel of the part of the canvas the area goes in, the same both ways.
            var degreesPerPixel = Math.Max(latSpan / height, lngSpan / width);
            var centerLat = north - latSpan / 2;
            var centerLng = west + lngSpan / 2;
            var fullWidth = ActualWidth * degreesPerPixel;
            var fullHeight = ActualHeight * degreesPerPixel;
            // The area's centre sits at the centre of the clear part of the canvas.
            var newWest = centerLng - (left + width / 2) * degreesPerPixel;
            var newNorth = centerLat + (top + height / 2) * degreesPerPixel;
            return new LatLngRectangle(
                new Lantedor.Geometry.Coordinate(newNorth, newWest),
                new Lantedor.Geometry.Coordinate(newNorth - fullHeight, newWest + fullWidth));
        }

        /// <summary>Zooms the map in by one level.</summary>
        public void ZoomIn()
        {
            ZoomLevel = m_zoomLevel + 1;
        }

        /// <summary>Zooms the map out by one level.</summary>
        public void ZoomOut()
        {
            ZoomLevel = m_zoomLevel - 1;
        }

        /// <summary>
        /// Keys given by the owner of the canvas: plus and minus zoom, the arrows move the map by a
        /// quarter of the area shown.
        /// </summary>
        public void OnExternalKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            if (e == null || e.Handled)
            {
                return;
            }
            var latStep = (m_viewArea.TopLeft.Latitude - m_viewArea.BottomRight.Latitude) / 4;
            var lngStep = (m_viewArea.BottomRight.Longitude - m_viewArea.TopLeft.Longitude) / 4;
            var center = CenterPoint;
            switch (e.Key)
            {
                case System.Windows.Input.Key.Add:
                case System.Windows.Input.Key.OemPlus:
                    ZoomIn();
                    break;
                case System.Windows.Input.Key.Subtract:
                case System.Windows.Input.Key.OemMinus:
                    ZoomOut();
                    break;
                case System.Windows.Input.Key.Left:
                    CenterPoint = new Lantedor.Geometry.Coordinate(center.Latitude, center.Longitude - lngStep);
                    break;
                case System.Windows.Input.Key.Right:
                    CenterPoint = new Lantedor.Geometry.Coordinate(center.Latitude, center.Longitude + lngStep);
                    break;
                case System.Windows.Input.Key.Up:
                    CenterPoint = new Lantedor.Geometry.Coordinate(center.Latitude + latStep, center.Longitude);
                    break;
                case System.Windows.Input.Key.Down:
                    CenterPoint = new Lantedor.Geometry.Coordinate(center.Latitude - latStep, center.Longitude);
                    break;
                default:
                    return;
            }
            e.Handled = true;
        }

        /// <summary>Sets the room the controls drawn over the map take; a side given as NaN takes none.</summary>
        public void SetControlsOffset(Thickness offset)
        {
            ControlsMargin = new Thickness(
                double.IsNaN(offset.Left) ? 0 : offset.Left,
                double.IsNaN(offset.Top) ? 0 : offset.Top,
                double.IsNaN(offset.Right) ? 0 : offset.Right,
                double.IsNaN(offset.Bottom) ? 0 : offset.Bottom);
        }

        /// <summary>Takes the scale factor of the map and whether its scale may be shown.</summary>
        public void UpdateScaleFactorAndRefreshScaleIndicator(double scaleFactor, bool isScaleEnabled)
        {
            m_scaleFactor = scaleFactor;
            IsScaleEnabled = isScaleEnabled;
        }

        /// <summary>Places the views at the pixels of their locations (only the shown ones when <paramref name="onlyVisibleViews"/>).</summary>
        public void Reposition(System.Collections.Generic.IList<IMapObjectView> views, bool onlyVisibleViews)
        {
            var engine = MapEngine;
            if (engine == null || views == null)
            {
                return;
            }
            foreach (var view in views)
            {
                if (onlyVisibleViews && view.Visibility != Visibility.Visible)
                {
                    continue;
                }
                var pixel = engine.CoordinateToPixel(view.Location);
                if (pixel.HasValue && view is UIElement element)
                {
                    Canvas.SetLeft(element, pixel.Value.X - view.ActualWidth / 2);
                    Canvas.SetTop(element, pixel.Value.Y - view.ActualHeight / 2);
                }
            }
        }

        /// <summary>Replaces the WMS provider: the engine is loaded again and the current map shown again.</summary>
        public void RecreateWmsProvider(Lantedor.Mapping.Engine.GreatMaps.Providers.Wms.WmsProviderConfiguration config, System.Net.ICredentials credentials)
        {
            WmsConfiguration = config;
            WmsCredentials = credentials;
            MapControl.LoadMapEngine(Guid.Empty);
            MapEngineLoaded?.Invoke(this, EventArgs.Empty);
            if (CurrentMap != null)
            {
                Load(CurrentMap);
            }
        }

        /// <summary>Shows the advanced settings of the current map; once applied, the map objects are queried again.</summary>
        public void ShowAdvancedSettingsDialog()
        {
            var dialog = new AdvancedMapSettingsDlg();
            dialog.Initialize(m_workspace, MapId);
            dialog.Apply += (sender, e) => RequestMapObjectsRefresh();
            dialog.ShowDialog();
        }

        /// <summary>Shows the layers of the map with a box each to show or hide them.</summary>
        public void ShowSelectLayersDialog(MapHost mapHost)
        {
            var list = new StackPanel { Margin = new Thickness(8) };
            foreach (var layer in m_layersManager.Layers.OfType<Lantedor.Mapping.Controls.MapVisualsLayer>())
            {
                var box = new CheckBox { Content = layer.DisplayName, IsChecked = layer.IsDisplayed, IsEnabled = !layer.IsAlwaysDisplayed };
                box.Checked += (sender, e) => layer.IsDisplayed = true;
                box.Unchecked += (sender, e) => layer.IsDisplayed = false;
                list.Children.Add(box);
            }
            var window = new Window
            {
                Content = new ScrollViewer { Content = list },
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = mapHost != null ? Window.GetWindow(mapHost) : null,
            };
            window.ShowDialog();
        }

        /// <summary>Keeps whether each layer is shown, as <see cref="RestoreLayersAsync"/> puts it back.</summary>
        public System.Threading.Tasks.Task InitializeLayersAsync(System.Threading.CancellationToken token = default)
        {
            m_savedLayersDisplay.Clear();
            foreach (var layer in m_layersManager.Layers.OfType<Lantedor.Mapping.Controls.MapVisualsLayer>())
            {
                token.ThrowIfCancellationRequested();
                m_savedLayersDisplay[layer.Id] = layer.IsDisplayed;
            }
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>Shows and hides the layers as they were when <see cref="InitializeLayersAsync"/> ran.</summary>
        public System.Threading.Tasks.Task RestoreLayersAsync(System.Threading.CancellationToken token = default)
        {
            foreach (var layer in m_layersManager.Layers.OfType<Lantedor.Mapping.Controls.MapVisualsLayer>())
            {
                token.ThrowIfCancellationRequested();
                if (m_savedLayersDisplay.TryGetValue(layer.Id, out var isDisplayed))
                {
                    layer.IsDisplayed = isDisplayed;
                }
            }
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Prints the map shown, or with <paramref name="exportView"/> saves it as a PNG picture in
        /// <paramref name="fileName"/> (asked of the user when not given).
        /// </summary>
        public void ExportOrPrintView(Guid mapId, string fileName, bool exportView)
        {
            if (!exportView)
            {
                var printDialog = new PrintDialog();
                if (printDialog.ShowDialog() == true)
                {
                    printDialog.PrintVisual(this, mapId.ToString());
                }
                return;
            }

            if (string.IsNullOrEmpty(fileName))
            {
                var saveDialog = new Microsoft.Win32.SaveFileDialog { FileName = mapId + ".png", DefaultExt = ".png", Filter = "PNG|*.png" };
                if (saveDialog.ShowDialog() != true)
                {
                    return;
                }
                fileName = saveDialog.FileName;
            }

            var width = Math.Max(1, (int)Math.Ceiling(ActualWidth));
            var height = Math.Max(1, (int)Math.Ceiling(ActualHeight));
            var bitmap = new System.Windows.Media.Imaging.RenderTargetBitmap(width, height, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
            bitmap.Render(this);
            var encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
            encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bitmap));
            using (var stream = System.IO.File.Create(fileName))
            {
                encoder.Save(stream);
            }
        }

        /// <summary>Shows the map, zoomed so that the given places are all in view.</summary>
        public void Load(IBOMap map, System.Collections.Generic.List<Lantedor.Geometry.Coordinate> coordinatesToShow)
        {
            Load(map);
            if (coordinatesToShow != null && coordinatesToShow.Count > 0)
            {
                MapControl.OptimizeMapView(coordinatesToShow);
            }
        }

        /// <summary>Takes the views of map objects off the map.</summary>
        public void Remove(System.Collections.Generic.IList<IMapObjectView> views)
        {
            foreach (var view in views)
            {
                Remove(view);
                SelectedItems.Remove(view);
            }
        }
    }
}
