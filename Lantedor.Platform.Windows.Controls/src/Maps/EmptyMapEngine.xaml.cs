using Lantedor.Geolocation;
using Lantedor.Mapping.Interface;
using Lantedor.Sentinel.Resources;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls.Maps
{
    /// <summary>
    /// Interaction logic for EmptyMapEngine.xaml
    /// </summary>
    public partial class EmptyMapEngine : UserControl, IMapEngine, IDisposable
    {
        /// <summary>
        /// The Message property.
        /// </summary>
        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register("Message", typeof(string), typeof(EmptyMapEngine), new PropertyMetadata(TLanguage.GetString(10170)));

        #region Dependency properties
        /// <summary>
        /// Gets or sets the Message dependency property
        /// </summary>
        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }
        #endregion

        /// <summary>
        /// Determines whether [is valid map engine license key] [the specified license].
        /// </summary>
        /// <param name="license">The license.</param>
        public bool TestLicenseKey(string license)
        {
            // Every license is accepted, since this engine has nothing to unlock.
            return true;
        }

        #region IMapEngine Members

        /// <summary>
        /// Gets the feature set.
        /// </summary>
        public IMapEngineFeaturesSet FeaturesSet
        {
            // A fresh feature set built with false on each read; callers should not rely on
            // reference equality between reads.
            get { return new MapEngineFeaturesSet(false); }
        }

        /// <summary>
        /// Gets flag indicating if the map is loaded.
        /// </summary>
        public bool IsMapLoaded
        {
            // Reported as loaded at once so code waiting for a map load does not block; MapLoaded
            // is never raised.
            get { return true; }
        }

        /// <summary>
        /// Raise event on map
        /// </summary>
        /// <param name="eventArgs">event</param>
        public void RaiseEventOnMap(System.Windows.RoutedEventArgs eventArgs)
        {
        }

        /// <summary>
        /// LockDisplay
        /// </summary>
        public bool LockDisplay { get; set; }

        /// <summary>
        /// LockZoom
        /// </summary>
        public bool LockZoom { get; set; }

        /// <summary>
        /// Gets flag indicating if the map is panning.
        /// </summary>
        public bool IsPanning
        {
            get { return false; }
        }

        /// <summary>
        /// Gets or sets the geo reference.
        /// </summary>
        /// <value>The geo reference.</value>
        public GeoReference GeoReference { get; set; }

        /// <summary>
        /// Zoom on coordinate
        /// </summary>
        /// <param name="coordinate">coordinate</param>
        public void ZoomOnCoordinate(Geometry.Coordinate coordinate)
        {
        }

        /// <summary>
        /// Event raised when the map control is view changed.
        /// </summary>
        public event EventHandler ViewChanged;

        /// <summary>
        /// Event raised when the map control is started panning.
        /// </summary>
        public event EventHandler StartPan;

        /// <summary>
        /// Event raised when the map control is ended panning.
        /// </summary>
        public event EventHandler<PanningEventArgs> EndPan;

        /// <summary>
        /// Event raised when the map control is panning.
        /// </summary>
        public event EventHandler<PanningProgressEventArgs> PanningProgress;

        /// <summary>
        /// Event raised when the map control start to zoom.
        /// </summary>
        public event EventHandler StartZoom;

        /// <summary>
        /// Event raised when the map control end to zoom.
        /// </summary>
        public event EventHandler EndZoom;

        /// <summary>
        /// Event raised when the map control is zooming.
        /// </summary>
        public event EventHandler Zooming;

        /// <summary>
        /// Event raised when the map control mode is initialized.
        /// </summary>
        public event EventHandler ModeInitialized;

        /// <summary>
        /// Event raised when the map control is loaded.
        /// </summary>
        public event EventHandler MapLoaded;

        /// <summary>
        /// Event raised when the map style has changed.
        /// </summary>
        public event EventHandler MapStyleChanged;

        /// <summary>
        /// Event raised when the map content is refreshed.
        /// </summary>
        public event EventHandler Refreshed;

        /// <summary>
        /// Event raised when the map size has changed.
        /// </summary>
        public event EventHandler<SizeChangedEventArgs> SizeChanged;

        /// <summary>
        /// Event raised when a mode is not available.
        /// </summary>
        public event EventHandler<ModeNotAvailableEventArgs> ModeNotAvailable;

        /// <summary>
        /// Event raised when the center point has changed.
        /// </summary>
        public event EventHandler<CenterPointChangedEventArgs> CenterPointChanged;

        /// <summary>
        /// Event raised when the mouse pointer is over the map control.
        /// </summary>
        public event EventHandler<MapMouseEventArgs> MouseMove;

        /// <summary>
        /// Event raised when the mouse button is release over the map control.
        /// </summary>
        public event EventHandler<MapMouseEventArgs> MouseUp;

        /// <summary>
        /// Event raised when the mouse button is pressed over the map control.
        /// </summary>
        public event EventHandler<HandledEventArgs> MouseDown;

        /// <summary>
        /// Event raised when the map control has rotated.
        /// </summary>
        public event EventHandler<RotationEventArgs> MapRotated;

        /// <summary>
        /// Event raised when the map is ready (map engine might not be ready).
        /// </summary>
        public event EventHandler Ready;

        /// <summary>
        /// Gets a value indicating whether this instance is geo localized.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is geo localized; otherwise, <c>false</c>.
        /// </value>
        public bool IsGeoLocalized => false;

        /// <summary>
        /// Get the rotation transform
        /// </summary>
        /// <value>The rotation transform.</value>
        public RotateTransform RotateTransform
        {
            // Null is returned for both transforms and the underlying control, so callers must
            // check for null before applying them.
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the scale transform.
        /// </summary>
        /// <value>The scale transform.</value>
        public ScaleTransform ScaleTransform
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the underlying map control.
        /// </summary>
        /// <value>The underlying map control.</value>
        public object UnderlyingMapControl
        {
            get { return null; }
        }

        /// <summary>
        /// Minimum rotation angle(in degrees) required to rotate the map segment to north
        /// </summary>
        public int MinAngleToRotateMap { get; set; }

        /// <summary>
        /// Allow the map rotation to snap to 90 degrees
        /// </summary>
        public bool SnapMapRotationTo90Degrees { get; set; }

        /// <summary>
        /// Load the map control.
        /// </summary>
        public void Load()
        {
        }

        /// <summary>
        /// Resets this map control.
        /// </summary>
        public void Clear()
        {
        }

        /// <summary>
        /// Sets the displayed message according to the missing provider state.
        /// </summary>
        public void SetMissingProvider(bool missingProvider, bool isMapFederated)
        {
            // Three messages: the default when a provider is present, and when the provider is
            // missing, one for a federated map and one otherwise. The default matches the one in
            // the property metadata.
            if (!missingProvider)
            {
                Message = TLanguage.GetString(10170);
            }
            else
            {
                if (isMapFederated)
                {
                    Message = TLanguage.GetString(18566);
                }
                else
                {
                    Message = TLanguage.GetString(14804);
                }
            }
        }

        /// <summary>
        /// Forward an event to the underlying map control.
        /// </summary>
        /// <param name="e">The event to forward.</param>
        public void ForwardEvent(System.Windows.RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Determines whether the specified coordinate is visible.
        /// </summary>
        /// <param name="coordinate">The coordinate.</param>
        /// <returns>
        /// 	<c>true</c> if the specified coordinate is visible; otherwise, <c>false</c>.
        /// </returns>
        public bool IsPositionVisible(Geometry.Coordinate coordinate)
        {
            // Every position counts as visible, so callers do not try to pan or zoom towards it.
            return true;
        }

        /// <summary>
        /// Converts a logical point to pixel coordinates of the map view.
        /// </summary>
        /// <param name="logical">The logical point.</param>
        /// <returns>Point pixel coordinates</returns>
        public System.Windows.Point LogicalToPixel(System.Windows.Point logical)
        {
            // With no projection, logical and pixel spaces are the same; both conversions return
            // their input unchanged.
            return logical;
        }

        /// <summary>
        /// Converts a point to a point within the map view controls coordinate
        /// </summary>
        /// <param name="pixel">The Point</param>
        /// <returns>Point logical coordinates</returns>
        public System.Windows.Point PixelToLogical(System.Windows.Point pixel)
        {
            return pixel;
        }

        /// <summary>
        /// Converts a point to latitude-longitude geographic coordinates.
        /// </summary>
        /// <param name="pixel">The point (in pixels).</param>
        /// <returns>Coordinate of the map point.</returns>
        public Geometry.Coordinate PixelToCoordinate(System.Windows.Point pixel)
        {
            // The pixel point is turned straight into a coordinate with no projection.
            return new Geometry.Coordinate(pixel);
        }

        /// <returns>Coordinate of the map point.</returns>
        public Geometry.Coordinate PixelToWorldCoordinate(System.Windows.Point pixel)
        {
            // No separate world projection exists, so this is the same as PixelToCoordinate.
            return this.PixelToCoordinate(pixel);
        }

        /// <summary>
        /// Converts geographic coordinates to a point in the map.
        /// </summary>
        /// <param name="coordinate">The coordinate to convert.</param>
        /// <returns>
        /// Point in the map.
        /// </returns>
        public System.Windows.Point? CoordinateToPixel(Geometry.Coordinate coordinate)
        {
            // Longitude becomes X and latitude becomes Y with no scaling; for example latitude
            // 45.5 and longitude -73.6 give the point (-73.6, 45.5). This is never null despite
            // the nullable return type.
            return new System.Windows.Point(coordinate.Longitude, coordinate.Latitude);
        }

        /// <summary>
        /// Zooms in
        /// </summary>
        public void ZoomIn()
        {
        }

        /// <summary>
        /// Zooms out.
        /// </summary>
        public void ZoomOut()
        {
        }

        /// <summary>
        /// Pan the map.
        /// </summary>
        public void Pan(int horizontal, int vertical)
        {
        }

        /// <summary>
        /// Starts the continuous pan.
        /// </summary>
        public void StartContinuousPan(double horizontal, double vertical)
        {
        }

        /// <summary>
        /// Stops the continuous pan.
        /// </summary>
        public void EndContinuousPan()
        {
        }

        /// <summary>
        /// Shows the dashboard.
        /// </summary>
        public void ShowDashboard()
        {

        }

        /// <summary>
        /// Hides the dashboard.
        /// </summary>
        public void HideDashboard()
        {
        }

        /// <summary>
        /// Activates a map view engine license on the map.
        /// </summary>
        public void Activate(string license)
        {

        }

        /// <summary>
        /// Focus the map.
        /// </summary>
        public void Focus()
        {
        }

        /// <summary>
        /// Sets the map view's maximum zoom level.
        /// </summary>
        /// <param name="zoomLevel">Level of zoom.</param>
        public void SetMaxZoomLevel(int zoomLevel)
        {
        }

        /// <summary>
        /// Gets the map view's maximum zoom level.
        /// </summary>
        public int GetMaxZoomLevel()
        {
            // Fixed at 1, matching GetZoomLevel, so current and maximum zoom are always equal;
            // SetMaxZoomLevel does not change it.
            return 1;
        }

        /// <summary>
        /// Gets flag indicating if the zoom in is available.
        /// </summary>
        public bool CanZoomIn
        {
            // Both zoom directions report unavailable so zoom controls can disable themselves.
            get { return false; }
        }

        /// <summary>
        /// Gets flag indicating if the zoom out is available.
        /// </summary>
        public bool CanZoomOut
        {
            get { return false; }
        }

        /// <summary>
        /// Optimizes the map view for a given set of coordinates.
        /// </summary>
        public void OptimizeMapView(System.Collections.Generic.List<Geometry.Coordinate> coordinates)
        {
        }

        /// <summary>
        /// Sets the center of the map using the coordinates.
        /// </summary>
        /// <param name="coordinate">The coordinate.</param>
        public void SetCenter(Geometry.Coordinate coordinate)
        {
        }

        /// <summary>
        /// Sets the center and zoom level (zoom) of the map using coordinates and meters.
        /// </summary>
        /// <param name="coordinate">The coordinate.</param>
        /// <param name="meters">The meters.</param>
        public void SetCenterAndZoomLevelFromMeters(Geometry.Coordinate coordinate, double meters)
        {
        }

        /// <summary>
        /// Sets the heading.
        /// </summary>
        public void SetHeading(Heading heading)
        {
        }

        /// <summary>
        /// Sets the zoom level.
        /// </summary>
        /// <param name="level">The level.</param>
        public void SetZoomLevel(double level)
        {
        }

        /// <summary>
        /// Sets the zoom level from meters.
        /// </summary>
        /// <param name="meters">The meters.</param>
        public void SetZoomLevelFromMeters(double meters)
        {
        }

        /// <summary>
        /// Gets the current zoom level of the map view.
        /// </summary>
        /// <returns>The zoom level.</returns>
        public double GetZoomLevel()
        {
            return 1;
        }

        /// <summary>
        /// Gets the center of the map view.
        /// </summary>
        /// <returns>Map view's center coordinate.</returns>
        public Geometry.Coordinate GetCenter()
        {
            // Coordinate.Empty is returned as the center, since the engine has no view position.
            return Geometry.Coordinate.Empty;
        }

        /// <summary>
        /// Gets the current map style.
        /// </summary>
        public MapStyle? GetMapStyle()
        {
            // Style and mode are fixed to Map, which gives callers a non-null value to branch on.
            return MapStyle.Map;
        }

        /// <summary>
        /// Gets the size of the map control.
        /// </summary>
        public System.Windows.Size GetMapControlSize()
        {
            // The real on-screen size of the control is reported, so layout code working with the
            // map size still gets correct dimensions.
            return new System.Windows.Size(ActualWidth, ActualHeight);
        }

        /// <summary>
        /// Create an Alpha enabled image of the control
        /// </summary>
        /// <returns>Image of the whole control</returns>
        public ImageSource DrawToImage()
        {
            // No image is produced; callers exporting the map must handle null.
            return null;
        }

        /// <summary>
        /// Gets the mode.
        /// </summary>
        public MapMode GetMapMode()
        {
            return MapMode.Map;
        }

        /// <summary>
        /// 0 if Autonomy rotation mode, Orientation angle otherwise
        /// </summary>
        public int GetOrientationRotationOffset()
        {
            return 0;
        }

        /// <summary>
        /// Get the heading.
        /// </summary>
        public double GetHeading()
        {
            return 0;
        }

        /// <summary>
        /// Converts a geographic segment to a render segment
        /// </summary>
        /// <param name="from">Geographic coordinate of the segment start</param>
        /// <param name="to">Geographic coordinate of the segment end</param>
        /// <param name="startPoint">Remdered start point</param>
        /// <param name="endPoint">Remdered end point</param>
        public SegmentVisibility SegmentToPixel(Geometry.Coordinate from, Geometry.Coordinate to, out System.Windows.Point? startPoint, out System.Windows.Point? endPoint)
        {
            // Both out points are set to the origin rather than null while the result is NONE, so
            // callers must check the returned visibility before using the points.
            startPoint = new System.Windows.Point();
            endPoint = new System.Windows.Point();
            return SegmentVisibility.NONE;
        }

        /// <summary>
        /// Gets the view area.
        /// </summary>
        public LatLngRectangle GetViewArea(bool withProjectionCorrection)
        {
            // An empty rectangle is returned for the view area whether or not projection
            // correction is requested.
            return new LatLngRectangle();
        }

        /// <summary>
        /// Determines whether [is segment visible] [the specified segment].
        /// </summary>
        public bool IsSegmentVisible(ITrajectorySegment segment)
        {
            // Every segment counts as visible, in line with IsPositionVisible.
            return true;
        }

        /// <summary>
        /// Gets the scale.
        /// </summary>
        public double GetScale(double latitude)
        {
            // A scale of 0 is returned for any latitude; callers dividing by the scale must guard
            // against zero.
            return 0;
        }

        /// <summary>
        /// Sets the background color of the map engine.
        /// </summary>
        public void SetBackgroundColor(Color color)
        {
        }

        #endregion IMapEngine Members

        /// <summary>
        /// Sets the map information.
        /// </summary>
        public void SetMapInformation(IMapInformation info)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public EmptyMapEngine()
        {
            // Only the XAML is loaded; the message comes from the property default until
            // SetMissingProvider is called.
            InitializeComponent();
        }

        /// <inheritdoc cref="IDisposable.Dispose"/>
        public void Dispose()
        {
        }
    }
}
