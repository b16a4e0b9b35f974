/*
 * Shows a small overview of an image-based map. The background is stitched from the four level-1
 * tiles, and a rectangle marks the part of the owner's map that is in view. Clicking or dragging
 * on the canvas recenters the owner's map, and the mouse wheel zooms it. Initialize must run
 * first: it stores the workspace and owner and subscribes to the owner's engine-loaded,
 * view-changed and size-changed events. SetMap then selects the map and resets readiness.
 * EvaluateVisibility derives IsMiniMapVisible from the owner's enabled flag, map support, owner
 * size and whether the whole map is already in view, and becoming visible while not ready starts
 * an asynchronous background build. Positions pass between geographic coordinates, engine pixels,
 * logical fractions in [0,1] and canvas pixels.
 */
using GMap.NET.WindowsPresentation;
using Lantedor.Diagnostics.Logging;
using Lantedor.Drawing;
using Lantedor.Platform.Maps.Tiles;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Lantedor.Threading;
using Lantedor.Utils;

using Brushes = System.Windows.Media.Brushes;
using IMapEngine = Lantedor.Mapping.Interface.IMapEngine;
using IMapPanningSupport = Lantedor.Mapping.Interface.IMapPanningSupport;
using IMiniMap = Lantedor.Platform.Interfaces.Maps.IMiniMap;
using LatLngRectangle = Lantedor.Mapping.Interface.LatLngRectangle;
using Point = System.Windows.Point;
using Task = System.Threading.Tasks.Task;
using TaskEx = Lantedor.Threading.Tasks.TaskEx;



namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// Interaction logic for MiniMap.xaml
    /// </summary>
    public partial class MiniMap : UserControl, IDisposable, IMiniMap
    {
        #region Constants

        /// <summary>
        /// Default value of the MiniMapSize dependency property.
        /// </summary>
        private const int DefaultMiniMapSize = 150;
        /// <summary>
        /// Owner size threshold: if the owner's width or height is below 350, IsMapTooSmall becomes
        /// true and the mini map is hidden, e.g. an 800x300 owner counts as too small.
        /// </summary>
        private static readonly int MinMapSize = 350;

        #endregion

        #region Fields

        /// <summary>
        /// Per-instance logger, created in the constructor and disposed in Dispose.
        /// </summary>
        private readonly ILogger m_logger;

        /// <summary>
        /// Taken from the owner only when it raises MapEngineLoaded; until then every coordinate
        /// conversion yields null and the view rectangle is not placed.
        /// </summary>
        private IMapEngine m_mapEngine;
        /// <summary>
        /// Current map; Guid.Empty means no map. UpdateMiniMapAsync compares against it to detect a
        /// map switch during a load.
        /// </summary>
        private Guid m_mapId;
        /// <summary>
        /// Source of the view area, centre point, zoom commands and the enabled flag; null until
        /// Initialize.
        /// </summary>
        private IMiniMapOwner m_owner;
        /// <summary>
        /// Tile provider rebuilt on every background build; the previous one is disposed first, and
        /// the last one is disposed in Dispose.
        /// </summary>
        private TilesMapProvider m_provider;

        private IWorkspace m_workspace;

        /// <summary>
        /// Canvas point of the previous mouse sample during a drag; it is non-null only between
        /// left button down and up, which is what lets mouse moves pan.
        /// </summary>
        private Point? m_lastPosition;

        /// <summary>
        /// Set while a background build is awaited so a second call returns early instead of
        /// starting an overlapping build.
        /// </summary>
        private bool m_isLoadingBackground;

        #endregion

        #region Dependency properties

        /// <summary>
        /// A change to this property or the two that follow reruns EvaluateVisibility, so
        /// IsMiniMapVisible keeps tracking them.
        /// </summary>
        public static readonly DependencyProperty IsMapFullyVisibleProperty =
            DependencyProperty.Register(nameof(IsMapFullyVisible), typeof(bool), typeof(MiniMap),
                new PropertyMetadata(false, OnIsMapFullyVisiblePropertyChanged));

        public static readonly DependencyProperty IsMapSupportedProperty =
            DependencyProperty.Register(nameof(IsMapSupported), typeof(bool), typeof(MiniMap),
                new PropertyMetadata(false, OnIsMapSupportedPropertyChanged));

        public static readonly DependencyProperty IsMapTooSmallProperty =
            DependencyProperty.Register(nameof(IsMapTooSmall), typeof(bool), typeof(MiniMap),
                new PropertyMetadata(false, OnIsMapTooSmallPropertyChanged));

        /// <summary>
        /// Starts white and is replaced with the map entity's own background colour once a
        /// background image has been built.
        /// </summary>
        public static readonly DependencyProperty MapBackgroundColorProperty =
            DependencyProperty.Register(nameof(MapBackgroundColor), typeof(SolidColorBrush), typeof(MiniMap),
                new PropertyMetadata(Brushes.White));

        /// <summary>
        /// Null until a background is built; SetMap clears it for each new map.
        /// </summary>
        public static readonly DependencyProperty MapImageProperty =
            DependencyProperty.Register(nameof(MapImage), typeof(ImageSource), typeof(MiniMap),
                new PropertyMetadata(null));

        /// <summary>
        /// A change only refreshes the whole-canvas geometry.
        /// </summary>
        public static readonly DependencyProperty MiniMapSizeProperty =
            DependencyProperty.Register(nameof(MiniMapSize), typeof(int), typeof(MiniMap),
                new PropertyMetadata(DefaultMiniMapSize, OnMiniMapSizePropertyChanged));

        /// <summary>
        /// Changes call OnIsMiniMapVisibleChanged, which may start a background build.
        /// </summary>
        internal static readonly DependencyProperty IsMiniMapVisibleProperty =
            DependencyProperty.Register(nameof(IsMiniMapVisible), typeof(bool), typeof(MiniMap),
                new PropertyMetadata(false, OnIsMiniMapVisiblePropertyChanged));

        /// <summary>
        /// Gates click and drag recentering; AllowZoom gates the mouse wheel in the same way.
        /// </summary>
        public static readonly DependencyProperty AllowPanProperty =
            DependencyProperty.Register(nameof(AllowPan), typeof(bool), typeof(MiniMap), new PropertyMetadata(true));

        public static readonly DependencyProperty AllowZoomProperty =
            DependencyProperty.Register(nameof(AllowZoom), typeof(bool), typeof(MiniMap), new PropertyMetadata(true));

        #endregion

        #region Properties

        /// <summary>
        /// PanningMapEngine
        /// </summary>
        private IMapPanningSupport PanningMapEngine => m_mapEngine as IMapPanningSupport;

        /// <summary>
        /// IsMapFullyVisible
        /// </summary>
        public bool IsMapFullyVisible
        {
            get => (bool)GetValue(IsMapFullyVisibleProperty);
            // Written only by CheckMapFullyInsideViewArea.
            private set => SetValue(IsMapFullyVisibleProperty, value);
        }

        /// <summary>
        /// IsMapSupported
        /// </summary>
        public bool IsMapSupported
        {
            get => (bool)GetValue(IsMapSupportedProperty);
            // Written only by SetMap.
            private set => SetValue(IsMapSupportedProperty, value);
        }

        /// <summary>
        /// IsMapTooSmall
        /// </summary>
        public bool IsMapTooSmall
        {
            get => (bool)GetValue(IsMapTooSmallProperty);
            // Written only by OnOwnerSizeChanged.
            private set => SetValue(IsMapTooSmallProperty, value);
        }

        /// <summary>
        /// IsMiniMapVisible
        /// </summary>
        public bool IsMiniMapVisible
        {
            get => (bool)GetValue(IsMiniMapVisibleProperty);
            // The setter is public, but EvaluateVisibility overwrites the value whenever any of
            // its inputs change.
            set => SetValue(IsMiniMapVisibleProperty, value);
        }

        /// <summary>
        /// IsReady.
        /// </summary>
        public bool IsReady { get; private set; }

        /// <summary>
        /// MapBackgroundColor.
        /// </summary>
        public SolidColorBrush MapBackgroundColor
        {
            get => (SolidColorBrush)GetValue(MapBackgroundColorProperty);
            set => SetValue(MapBackgroundColorProperty, value);
        }

        /// <summary>
        /// MapImage.
        /// </summary>
        public ImageSource MapImage
        {
            get => (ImageSource)GetValue(MapImageProperty);
            set => SetValue(MapImageProperty, value);
        }

        /// <summary>
        /// MiniMapSize.
        /// </summary>
        public int MiniMapSize
        {
            get => (int)GetValue(MiniMapSizeProperty);
            set => SetValue(MiniMapSizeProperty, value);
        }

        /// <summary>
        /// AllowPan.
        /// </summary>
        public bool AllowPan
        {
            get => (bool)GetValue(AllowPanProperty);
            set => SetValue(AllowPanProperty, value);
        }

        /// <summary>
        /// AllowZoom.
        /// </summary>
        public bool AllowZoom
        {
            get => (bool)GetValue(AllowZoomProperty);
            set => SetValue(AllowZoomProperty, value);
        }

        #endregion

        #region Constructors

        public MiniMap()
        {
            // Must come before UpdatePreviewRectangleShadowSize, which reads m_canvas and
            // m_wholeRectangleGeometry created from the XAML. At this point the canvas has no
            // actual size yet, so the geometry starts empty.
            InitializeComponent();

            m_logger = GlobalLogManager.CreateInstanceLogger(this);

            UpdatePreviewRectangleShadowSize();
        }

        #endregion

        #region IDisposable members

        /// <summary>
        /// Dispose MiniMap.
        /// </summary>
        public void Dispose()
        {
            // Unsubscribing from the owner stops its events from reaching the disposed control;
            // m_owner itself stays set.
            m_logger.Dispose();

            m_provider?.Dispose();
            m_provider = null;

            UnsubscribeMiniMapOwner();
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// OnIsMapFullyVisiblePropertyChanged.
        /// </summary>
        private static void OnIsMapFullyVisiblePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MiniMap)?.EvaluateVisibility();
        }

        /// <summary>
        /// OnIsMapSupportedPropertyChanged.
        /// </summary>
        private static void OnIsMapSupportedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MiniMap)?.EvaluateVisibility();
        }

        /// <summary>
        /// OnIsMapTooSmallPropertyChanged.
        /// </summary>
        private static void OnIsMapTooSmallPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MiniMap)?.EvaluateVisibility();
        }

        /// <summary>
        /// OnMiniMapSizePropertyChanged.
        /// </summary>
        private static void OnMiniMapSizePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MiniMap)?.OnMiniMapSizeChanged();
        }

        /// <summary>
        /// OnIsMiniMapVisiblePropertyChanged.
        /// </summary>
        private static void OnIsMiniMapVisiblePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MiniMap)?.OnIsMiniMapVisibleChanged();
        }

        /// <summary>
        /// OnMapEngineLoaded.
        /// </summary>
        private void OnMapEngineLoaded(object sender, EventArgs e)
        {
            // The engine reference is only taken here. The rectangle calculation is deferred
            // through the dispatcher rather than run inside the event.
            m_mapEngine = m_owner.MapEngine;
            BeginCalculateViewAreaRectangle();
        }

        /// <summary>
        /// OnMiniMapSizeChanged.
        /// </summary>
        private void OnMiniMapSizeChanged()
        {
            // Only the whole-canvas geometry depends on this change.
            UpdatePreviewRectangleShadowSize();
        }

        /// <summary>
        /// OnIsMiniMapVisibleChanged.
        /// </summary>
        private void OnIsMiniMapVisibleChanged()
        {
            // A build starts only when the map is shown and no background is ready. It is not
            // awaited, and UpdateMiniMapAsync checks both conditions again.
            if (!IsReady && IsMiniMapVisible)
            {
                TaskEx.FireAndForget(UpdateMiniMapAsync());
            }
        }

        /// <summary>
        /// OnCanvasSizeChanged.
        /// </summary>
        private void OnCanvasSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The view rectangle is kept in fractions of the canvas size, so both the whole-canvas
            // geometry and the rectangle must be rescaled when the canvas resizes.
            UpdatePreviewRectangleShadowSize();

            CalculateViewAreaRectangle();
        }

        /// <summary>
        /// OnOwnerSizeChanged.
        /// </summary>
        private void OnOwnerSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Either dimension below MinMapSize is enough, e.g. 400x349 sets the flag.
            IsMapTooSmall = e.NewSize.Width < MinMapSize || e.NewSize.Height < MinMapSize;
        }

        /// <summary>
        /// OnCanvasMouseLeftButtonDown.
        /// </summary>
        private void OnCanvasMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A click does nothing, and no drag starts, when panning is disabled or there is no
            // owner.
            if (!AllowPan || m_owner == null)
            {
                return;
            }
            // Panning notifications are sent only when the engine implements IMapPanningSupport.
            PanningMapEngine?.StartPanning();

            m_lastPosition = e.GetPosition(m_canvas);
            // A click outside the inset view rectangle recenters the map there at once; a click
            // inside only starts a drag, so grabbing the rectangle makes no jump. A null geometry
            // counts as inside.
            if (!m_rectangleGeometry?.Rect.Contains(m_lastPosition.Value) ?? false)
            {
                SetMapCenter(m_lastPosition.Value);
            }

            // Capturing the mouse keeps move and release events coming during the drag even when
            // the pointer leaves the rectangle.
            m_rectangle.CaptureMouse();
        }

        /// <summary>
        /// OnCanvasMouseMove.
        /// </summary>
        private void OnCanvasMouseMove(object sender, MouseEventArgs e)
        {
            // Moves without a preceding button-down, or after panning was disabled, are ignored.
            if (!m_lastPosition.HasValue || !AllowPan)
            {
                return;
            }

            Point newDelta = e.GetPosition(m_canvas);

            // Offset between this sample and the previous one in canvas pixels.
            Point delta = new Point(newDelta.X - m_lastPosition.Value.X, newDelta.Y - m_lastPosition.Value.Y);
            if (Math.Abs(delta.X) < double.Epsilon && Math.Abs(delta.Y) < double.Epsilon)
            {
                //If the moved distance is to small. We don't need to update.
                return;
            }

            // The offset is applied to the rectangle's current centre rather than to the mouse
            // point, so the rectangle follows the drag wherever it was grabbed. For example, Left
            // 20 and Width 40 give centre x 40, and a move of +5 targets 45.
            Point previousMiniMapCenter = new Point(Canvas.GetLeft(m_rectangle) + m_rectangle.Width / 2,
                Canvas.GetTop(m_rectangle) + m_rectangle.Height / 2);

            Point newMiniMapCenter = new Point(previousMiniMapCenter.X + delta.X, previousMiniMapCenter.Y + delta.Y);
            SetMapCenter(newMiniMapCenter);
            // The raw mouse point is stored even when SetMapCenter clamps the centre.
            m_lastPosition = newDelta;
        }

        /// <summary>
        /// OnCanvasMouseLeftButtonUp.
        /// </summary>
        private void OnCanvasMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Runs even when AllowPan is false, ending any drag state unconditionally.
            PanningMapEngine?.EndPanning();

            m_lastPosition = null;

            m_rectangle.ReleaseMouseCapture();
        }

        /// <summary>
        /// One zoom step per wheel event whatever the delta's size: positive zooms in, zero or
        /// negative zooms out.
        /// </summary>
        private void OnCanvasMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (m_owner == null || !AllowZoom)
            {
                return;
            }

            if (e.Delta > 0)
            {
                m_owner?.ZoomIn();
            }
            else
            {
                m_owner?.ZoomOut();
            }
        }

        /// <summary>
        /// OnViewAreaChanged.
        /// </summary>
        private void OnViewAreaChanged(object sender, EventArgs e)
        {
            // The owner's view moved or zoomed, so the rectangle and the fully-visible flag are
            // recomputed.
            CalculateViewAreaRectangle();
        }

        /// <summary>
        /// Initialize.
        /// </summary>
        public void Initialize(IWorkspace workspace, IMiniMapOwner miniMapOwner)
        {
            // Both must be set before SetMap or any event, since SetMap and
            // CheckMapFullyInsideViewArea read m_workspace without a null check.
            m_workspace = workspace;
            m_owner = miniMapOwner;

            SubscribeMiniMapOwner();
        }

        /// <summary>
        /// SetMap.
        /// </summary>
        public void SetMap(Guid mapId)
        {
            // A map counts as supported only when its entity exists and IsMapImage is true;
            // Guid.Empty is never supported.
            bool isMapSupported = false;

            m_mapId = mapId;
            if (m_mapId != Guid.Empty)
            {
                IBOMap map = m_workspace.Proxy.EntityManager.GetEntity<IBOMap>(m_mapId);
                if (map != null && map.IsMapImage)
                {
                    isMapSupported = true;
                }
            }

            // The old image is cleared and IsReady reset so the background is rebuilt for the new
            // map, at once if the panel stays visible, else when it next becomes visible.
            MapImage = null;
            // The old image is dropped and IsReady is cleared so that the next visible state
            // rebuilds the background for this map.
            IsReady = false;
            IsMapSupported = isMapSupported;

            // Setting IsMapSupported already reevaluates visibility when its value changes. This
            // call covers the case where the value stays the same.
            EvaluateVisibility();
            // Called directly because IsMiniMapVisible may keep its value, for example true to
            // true across a map switch, and then its change callback would not start the rebuild.
            OnIsMiniMapVisibleChanged();

            m_logger.TraceDebug($"Setting mini map to {m_mapId}. IsMapSupported = {isMapSupported}");
        }

        /// <summary>
        /// Show.
        /// </summary>
        public void Show()
        {
            // Requires an owner; showing is refused when the owner has the mini map disabled.
            if (m_owner.IsMiniMapEnabled)
            {
                Visibility = Visibility.Visible;
                // The rectangle may be stale after being collapsed, so it is recomputed once the
                // dispatcher gets to it.
                BeginCalculateViewAreaRectangle();
            }
        }

        /// <summary>
        /// Hide.
        /// </summary>
        public void Hide()
        {
            Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// ToggleVisibility.
        /// </summary>
        public void ToggleVisibility()
        {
            // Any state other than Visible, including Hidden, leads to Show.
            if (Visibility == Visibility.Visible)
            {
                Hide();
            }
            else
            {
                Show();
            }
        }

        /// <summary>
        /// BeginCalculateViewAreaRectangle.
        /// </summary>
        private void BeginCalculateViewAreaRectangle()
        {
            // Queued at Render priority instead of running now, so the caller returns before the
            // calculation reads canvas sizes.
            Dispatcher.BeginInvoke(new Action(CalculateViewAreaRectangle), DispatcherPriority.Render);
        }

        private void CalculateViewAreaRectangle()
        {
            // Runs first because it can flip IsMapFullyVisible and therefore IsMiniMapVisible,
            // which the next condition reads.
            CheckMapFullyInsideViewArea();

            if (IsMiniMapVisible && m_owner != null && m_canvas != null)
            {
                // Corners become clamped fractions of the map and are scaled to the canvas. For
                // example, (0.25,0.1) and (0.75,0.6) on a 200x150 canvas give x 50, y 15, width
                // 100 and height 75.
                LatLngRectangle viewArea = m_owner.ViewArea;
                Point? topLeft = CoordinateToLogical(viewArea.TopLeft);
                Point? bottomRight = CoordinateToLogical(viewArea.BottomRight);

                if (topLeft.HasValue && bottomRight.HasValue)
                {
                    double x = Math.Max(0, topLeft.Value.X * m_canvas.ActualWidth);
                    double y = Math.Max(0, topLeft.Value.Y * m_canvas.ActualHeight);

                    double endX = bottomRight.Value.X - topLeft.Value.X;
                    double endY = bottomRight.Value.Y - topLeft.Value.Y;

                    double width = Math.Max(0, (endX) * m_canvas.ActualWidth);
                    double height = Math.Max(0, (endY) * m_canvas.ActualHeight);

                    Canvas.SetLeft(m_rectangle, x);
                    Canvas.SetTop(m_rectangle, y);

                    m_rectangle.Width = width;
                    m_rectangle.Height = height;

                    // Hit-test geometry inset by one pixel on each side and never negative; the
                    // mouse-down handler uses it to tell rectangle clicks from background clicks.
                    m_rectangleGeometry.Rect = new System.Windows.Rect(x + 1, y + 1, Math.Max(0, width-2), Math.Max(0, height-2));
                }
            }
            else
            {
                // When the mini map is not shown, the geometry covers the whole canvas, so any
                // click counts as inside and does not recenter.
                m_rectangleGeometry.Rect = m_wholeRectangleGeometry.Rect;
            }
        }


        /// <summary>
        /// CheckMapFullyInsideViewArea.
        /// </summary>
        private void CheckMapFullyInsideViewArea()
        {
            // Reads the entity on every view change; nothing changes unless an engine, an owner
            // and an image map are all present.
            IBOMap ibMap = m_workspace.Proxy.EntityManager.GetEntity<IBOMap>(m_mapId);
            if (m_mapEngine != null && m_owner != null && ibMap != null && ibMap.IsMapImage)
            {
                LatLngRectangle viewArea = m_owner.ViewArea;
                Point? topLeft = CoordinateToLogical(viewArea.TopLeft);
                Point? bottomRight = CoordinateToLogical(viewArea.BottomRight);

                if (bottomRight.HasValue && topLeft.HasValue)
                {
                    // Building a Rect from two points normalises their order. Because the corners
                    // are clamped to [0,1], the unit square (the whole map) fits only when the
                    // view reaches every edge, e.g. corners (0,0) and (1,1) give true, and the
                    // mini map then hides.
                    Rect fullMapRectangle = new Rect(bottomRight.Value, topLeft.Value);
                    Rect unit = new Rect(0, 0, 1, 1);
                    IsMapFullyVisible = fullMapRectangle.Contains(unit);
                }
                else
                {
                    // If either corner cannot be converted, the map is treated as fully visible,
                    // which hides the mini map.
                    IsMapFullyVisible = true;
                }
            }
        }

        /// <summary>
        /// CoordinateToLogical.
        /// </summary>
        private Point? CoordinateToLogical(Geometry.Coordinate coordinate)
        {
            // Coordinate, then engine pixel, then logical fraction clamped to [0,1]; null when
            // there is no engine or the pixel conversion gives no value.
            var pixelCoordinate = m_mapEngine?.CoordinateToPixel(coordinate);
            if (pixelCoordinate.HasValue)
            {
                Point logicalPoint = m_mapEngine.PixelToLogical(pixelCoordinate.Value);
                return RestrictLogicalPoint(logicalPoint);
            }

            return null;
        }

        /// <summary>
        /// LogicalToCoordinate.
        /// </summary>
        private Geometry.Coordinate? LogicalToCoordinate(Point logical)
        {
            // The reverse path clamps first, so canvas points beyond the map map to its edge.
            Point restrictPoint = RestrictLogicalPoint(logical);
            var pixelCoordinate = m_mapEngine?.LogicalToPixel(restrictPoint);
            return pixelCoordinate.HasValue ? m_mapEngine.PixelToCoordinate(pixelCoordinate.Value) : (Geometry.Coordinate?)null;
        }

        /// <summary>
        /// PositionToLogical.
        /// </summary>
        private Point PositionToLogical(Point position)
        {
            // Divides by the canvas's actual size to get fractions, e.g. (50,30) on 200x150 gives
            // (0.25,0.2).
            return m_canvas != null ? new Point(position.X / m_canvas.ActualWidth, position.Y / m_canvas.ActualHeight) : position;
        }


        /// <summary>
        /// Runs inside the task built by CreateFirstZoomLevelImageAsync. It replaces m_provider,
        /// fetches the four level-1 tiles and stitches them into one 2x2 bitmap.
        /// </summary>
        private Bitmap CreateFirstZoomLevelImage(IBOMap map)
        {
            GMapImageProxy.Enable(); // Needed when we use GMAP controls on other windows (no global proxy called)
            m_provider?.Dispose();
            m_provider = new TilesMapProvider("Maps", m_workspace.Proxy, map, false, 1.0, 1);
            Bitmap leftTopTile = GetImageFromTile(0, 0); //0

            Bitmap rightTopTile = GetImageFromTile(1, 0); //1

            Bitmap leftBottomTile = GetImageFromTile(0, 1); //2

            Bitmap rightBottomTile = GetImageFromTile(1, 1); //3
            
            Bitmap miniMap = null;

            double dpiX = 1.0;
            double dpiY = 1.0;
            // Tile drawing size is scaled by the default monitor window's DPI ratios when that
            // window is a MonitorWindowBase, otherwise by 1. A 256-pixel tile at ratio 1.5 becomes
            // 384, giving a 768-pixel mosaic.
            if (((Lantedor.Workspace.IWorkspace)m_workspace).DefaultMonitor.Window is MonitorWindowBase monitorWindow)
            {
                dpiX = monitorWindow.DpiRatioX;
                dpiY = monitorWindow.DpiRatioY;
            }

            // Only the top-left tile sets the cell size; the other tiles are drawn stretched to
            // it.
            int tileWidth = leftTopTile != null ? (int)(leftTopTile.Width * dpiX) : 0;
            int tileHeight = leftTopTile != null ? (int)(leftTopTile.Height * dpiY) : 0;
            // All four tiles are required; otherwise the result is null and an error is logged.
            if (leftTopTile != null && rightTopTile != null && leftBottomTile != null && rightBottomTile != null)
            {
                miniMap = new Bitmap(2 * tileWidth, 2 * tileHeight);

                using (Graphics gr = Graphics.FromImage(miniMap))
                {
                    gr.DrawImage(leftTopTile, 0, 0, tileWidth, tileHeight);
                    gr.DrawImage(rightTopTile, tileWidth, 0, tileWidth, tileHeight);
                    gr.DrawImage(leftBottomTile, 0, tileHeight, tileWidth, tileHeight); 
                    gr.DrawImage(rightBottomTile, tileWidth, tileHeight, tileWidth, tileHeight);
                }
            }
            else
            {
                m_logger.TraceError($"Unable to fecth some level 1 images for map {map.EntityGuid}");
            }

            // Tiles are disposed on both paths; the returned mosaic belongs to the caller.
            leftTopTile?.Dispose();
            rightTopTile?.Dispose();
            leftBottomTile?.Dispose();
            rightBottomTile?.Dispose();

            return miniMap;
        }

        /// <summary>
        /// CreateFirstZoomLevelImageAsync.
        /// </summary>
        private async System.Threading.Tasks.Task<BitmapSource> CreateFirstZoomLevelImageAsync(IBOMap mapEntity)
        {
            // A missing entity yields no image without starting any work.
            if (mapEntity == null)
            {
                return null;
            }

            // The task is created unstarted and handed to DispatcherThreadPool.Default.RunAsync,
            // whose result is awaited.
            System.Threading.Tasks.Task<BitmapSource> firstZoomLevelImageTask = new System.Threading.Tasks.Task<BitmapSource>(() =>
            {
                BitmapSource firstZoomLevelImage = null;
                try
                {
                    m_logger.TraceDebug($@"Generating minimap background image for map {mapEntity.Name}");

                    Bitmap originalImage = CreateFirstZoomLevelImage(mapEntity);
                    if (originalImage != null)
                    {
                        // Freezing makes the WPF bitmap usable from threads other than the one
                        // that created it; the GDI bitmap is disposed once converted.
                        firstZoomLevelImage = originalImage.ToBitmapSource();
                        firstZoomLevelImage.Freeze();
                        originalImage.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    // A failure is only logged and null is returned, so the caller still marks the
                    // map ready with no image.
                    m_logger.TraceDebug($@"Failed to create mini-map image: {ex.Message}");
                }

                return firstZoomLevelImage;
            });

            return await DispatcherThreadPool.Default.RunAsync(firstZoomLevelImageTask);
        }

        /// <summary>
        /// EvaluateVisibility.
        /// </summary>
        private void EvaluateVisibility()
        {
            // Shown only when the owner enables the mini map, the map is image-based, the owner is
            // large enough and the whole map is not already in view.
            if ((m_owner?.IsMiniMapEnabled ?? false) && IsMapSupported)
            {
                IsMiniMapVisible = !IsMapTooSmall && !IsMapFullyVisible;
            }
            else
            {
                IsMiniMapVisible = false;
            }
        }

        /// <summary>
        /// GetImageFromTile.
        /// </summary>
        private Bitmap GetImageFromTile(int x, int y)
        {
            Bitmap retImage = null;

            // Only the level-1 tiles at grid positions 0 and 1 are requested by
            // CreateFirstZoomLevelImage.
            int Level = 1;

            // Null when there is no provider or no tile, and the caller then treats the mosaic as
            // incomplete.
            var m = m_provider?.GetTileImage(new GMap.NET.GPoint(x, y), Level);
            if (m != null)
            {
                retImage = new System.Drawing.Bitmap(m.Data);  //tile for the respective coordinate image created
            }

            return retImage;
        }

        /// <summary>
        /// RestrictLogicalPoint.
        /// </summary>
        private Point RestrictLogicalPoint(Point logicalPoint)
        {
            // The initializer overrides the constructor values, clamping each axis to [0,1], e.g.
            // (-0.2, 1.3) becomes (0, 1).
            return new Point(logicalPoint.X, logicalPoint.Y)
            {
                X = Math.Min(1, Math.Max(0, logicalPoint.X)),
                Y = Math.Min(1, Math.Max(0, logicalPoint.Y))
            };
        }

        /// <summary>
        /// SetMapCenter.
        /// </summary>
        private void SetMapCenter(Point pixelPosition)
        {
            if (m_owner == null)
            {
                return;
            }
            // The canvas point is clamped so the view rectangle stays on the canvas, converted to
            // fractions and then to a coordinate, and assigned to the owner's centre. Nothing
            // happens if any conversion fails.
            Point restricted = RestrictCenterPositionInBounds(pixelPosition);
            Point logical = PositionToLogical(restricted);
            Geometry.Coordinate? coordinate = LogicalToCoordinate(logical);
            if (coordinate != null)
            {
                m_owner.CenterPoint = coordinate.Value;
            }
        }

        /// <summary>
        /// Shifts a proposed centre so the rectangle around it stays inside the canvas, with each
        /// axis handled on its own. For example, on a 200-wide canvas with a 60-wide rectangle,
        /// centre x 10 gives left -20, offset +20 and centre 30. If the rectangle is larger than
        /// the canvas, the top or left edge wins.
        /// </summary>
        private Point RestrictCenterPositionInBounds(Point center)
        {
            if (m_rectangle == null || m_canvas == null)
            {
                return center;
            }
            double halfRectangleHeight = m_rectangle.Height / 2;
            double halfRectangleWidth = m_rectangle.Width / 2;

            double topY = center.Y - halfRectangleHeight;
            double topX = center.X - halfRectangleWidth;
            double bottomY = center.Y + halfRectangleHeight;
            double bottomX = center.X + halfRectangleWidth;

            double offsetX = 0.0;
            double offsetY = 0.0;

            // Y axis
            if (topY < 0)
            {
                offsetY = -topY;
            }
            else if (bottomY > m_canvas.ActualHeight)
            {
                offsetY = m_canvas.ActualHeight - bottomY;
            }

            // X axis
            if (topX < 0)
            {
                offsetX = -topX;
            }
            else if (bottomX > m_canvas.ActualWidth)
            {
                offsetX = m_canvas.ActualWidth - bottomX;
            }

            return new Point(center.X + offsetX, center.Y + offsetY);
        }

        /// <summary>
        /// SubscribeMiniMapOwner.
        /// </summary>
        private void SubscribeMiniMapOwner()
        {
            // Without an owner nothing is subscribed, and the handlers never run.
            if (m_owner != null)
            {
                m_owner.MapEngineLoaded += OnMapEngineLoaded;
                m_owner.ViewChanged += OnViewAreaChanged;
                m_owner.SizeChanged += OnOwnerSizeChanged;
            }
        }

        /// <summary>
        /// UnsubscribeMiniMapOwner.
        /// </summary>
        private void UnsubscribeMiniMapOwner()
        {
            if (m_owner != null)
            {
                m_owner.MapEngineLoaded -= OnMapEngineLoaded;
                m_owner.ViewChanged -= OnViewAreaChanged;
                m_owner.SizeChanged -= OnOwnerSizeChanged;
            }
        }

        /// <summary>
        /// UpdateMiniMapAsync.
        /// </summary>
        private async Task UpdateMiniMapAsync()
        {
            // Only one build runs at a time, and only for a shown map that has no background yet.
            if (IsMiniMapVisible && !IsReady)
            {
                if (m_isLoadingBackground)
                {
                    m_logger.TraceDebug("Skipping background image update, another one is already pending.");
                    return;
                }

                // The id is captured before awaiting; if SetMap switches maps meanwhile, the
                // finished image is discarded instead of shown.
                Guid mapId = m_mapId;
                try
                {
                    m_isLoadingBackground = true;
                    IBOMap mapEntity = m_workspace?.Proxy?.EntityManager.GetEntity<IBOMap>(mapId);
                    // A missing entity leaves IsReady false, so a later visibility change retries.
                    if (mapEntity != null)
                    {
                        BitmapSource image = await CreateFirstZoomLevelImageAsync(mapEntity);

                        if (mapId == m_mapId)
                        {
                            MapImage = image;

                            UpdateMiniMapBackground(mapEntity);
                            IsReady = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_logger.TraceDebug($@"Failed to create mini-map: {ex.Message}");
                    IsReady = false;
                }
                finally
                {
                    m_isLoadingBackground = false;
                }

                // After a switch, the build reruns for the new map. The rerun returns at once if
                // the map is no longer shown or is already ready.
                if (mapId != m_mapId)
                {
                    await UpdateMiniMapAsync();
                }
            }
        }

        /// <summary>
        /// UpdateMiniMapBackground.
        /// </summary>
        private void UpdateMiniMapBackground(IBOMap mapEntity)
        {
            // The entity's colour is read as a packed ARGB integer. The brush is replaced only
            // when the colour differs, which avoids needless property changes.
            var newColor = ((int)mapEntity.BackgroundColor).FromArgb();
            if (MapBackgroundColor == null || MapBackgroundColor.Color != newColor)
            {
                MapBackgroundColor = new SolidColorBrush(newColor);
            }
        }

        /// <summary>
        /// UpdatePreviewRectangleShadowSize.
        /// </summary>
        private void UpdatePreviewRectangleShadowSize()
        {
            // Rectangle covering the whole canvas, copied into the hit-test geometry whenever the
            // mini map is not shown.
            m_wholeRectangleGeometry.Rect = new System.Windows.Rect(0, 0, m_canvas.ActualWidth, m_canvas.ActualHeight);
        }

        #endregion

        #region Interface (IMiniMap) members

        /// <summary>
        /// IsVisible.
        /// </summary>
        bool IMiniMap.IsVisible => IsVisible;

        /// <summary>
        /// Visibility.
        /// </summary>
        Visibility IMiniMap.Visibility => Visibility;

        #endregion
    }
}
