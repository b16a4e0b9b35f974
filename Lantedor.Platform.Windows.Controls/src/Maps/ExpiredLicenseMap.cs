/*
 * Stands in as a map engine when no valid license key is available, implementing IMapEngine as a
 * UserControl so a host can place it as map content without a working map behind it. Each query
 * returns a fixed answer or a value passed straight through: zoom is pinned at 1, style and mode
 * report Road, and coordinate conversions map pixel and geographic values onto each other one to
 * one. Commands such as zooming, panning, centring and activation take their arguments and change
 * nothing, so the getters answer the same whatever was called before. Only GeoReference and the
 * lock and rotation settings keep what is assigned to them.
 */
namespace Lantedor.Platform.Windows.Controls.Maps
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using Lantedor.Geolocation;
    using Lantedor.Geometry;
    using Lantedor.Mapping.Interface;

    /// <summary>
    /// Simple viewer class to be able to bind the activeMap.Content to it and not crash the client when no valid license key is present.
    /// </summary>
    public partial class ExpiredLicenseMap : UserControl, IMapEngine
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExpiredLicenseMap"/> class.
        /// </summary>
        public ExpiredLicenseMap()
        {
            // Loads the control's markup-defined content; it must run before the control is shown,
            // or the control has no visual tree of its own.
            this.InitializeComponent();
        }

        /// <inheritdoc />
        public GeoReference GeoReference { get; set; }

        /// <inheritdoc />
        public IMapEngineFeaturesSet FeaturesSet => new MapEngineFeaturesSet(false);

        /// <inheritdoc />
        public bool CanZoomIn => false;

        /// <inheritdoc />
        public bool CanZoomOut => false;

        /// <inheritdoc />
        public bool IsMapLoaded => true;

        /// <inheritdoc />
        public bool LockDisplay { get; set; }

        /// <inheritdoc />
        public bool LockZoom { get; set; }

        /// <inheritdoc />
        public bool IsPanning => false;

        /// <inheritdoc />
        public int MinAngleToRotateMap { get; set; }

        /// <inheritdoc />
        public bool SnapMapRotationTo90Degrees { get; set; }

        /// <inheritdoc />
        public event EventHandler ViewChanged;

        /// <inheritdoc />
        public event EventHandler StartPan;

        /// <inheritdoc />
        public event EventHandler<PanningEventArgs> EndPan;

        /// <inheritdoc />
        public event EventHandler<PanningProgressEventArgs> PanningProgress;

        /// <inheritdoc />
        public event EventHandler StartZoom;

        /// <inheritdoc />
        public event EventHandler EndZoom;

        /// <inheritdoc />
        public event EventHandler Zooming;

        /// <inheritdoc />
        public event EventHandler ModeInitialized;

        /// <inheritdoc />
        public event EventHandler MapLoaded;

        /// <inheritdoc />
        public event EventHandler MapStyleChanged;

        /// <inheritdoc />
        public event EventHandler Refreshed;

        /// <inheritdoc />
        public event EventHandler<SizeChangedEventArgs> SizeChanged;

        /// <inheritdoc />
        public event EventHandler<ModeNotAvailableEventArgs> ModeNotAvailable;

        /// <inheritdoc />
        public event EventHandler<CenterPointChangedEventArgs> CenterPointChanged;

        /// <inheritdoc />
        public event EventHandler<MapMouseEventArgs> MouseMove;

        /// <inheritdoc />
        public event EventHandler<MapMouseEventArgs> MouseUp;

        /// <inheritdoc />
        public event EventHandler<HandledEventArgs> MouseDown;

        /// <inheritdoc/>
        public event EventHandler<RotationEventArgs> MapRotated;

        /// <inheritdoc />
        public event EventHandler Ready;

        /// <inheritdoc/>
        public bool IsGeoLocalized { get { return false; } }

        /// <inheritdoc/>
        public RotateTransform RotateTransform { get { return null; } }

        /// <inheritdoc/>
        public ScaleTransform ScaleTransform { get { return null; } }

        /// <inheritdoc/>
        public object UnderlyingMapControl { get { return null; } }

        /// <inheritdoc />
        public bool TestLicenseKey(string license)
        {
            // Every key counts as valid, including null or empty strings, because the argument is
            // never read.
            return true;
        }

        /// <inheritdoc />
        public void RaiseEventOnMap(RoutedEventArgs eventArgs)
        {
        }

        /// <inheritdoc />
        public void ZoomOnCoordinate(Coordinate coordinate)
        {
        }

        /// <inheritdoc/>
        public void Load()
        {
        }

        /// <inheritdoc />
        public void Activate(string license)
        {
        }

        /// <inheritdoc />
        public void Clear()
        {
        }

        /// <inheritdoc/>
        public void ForwardEvent(RoutedEventArgs e)
        {
        }

        /// <inheritdoc/>
        public bool IsPositionVisible(Coordinate coordinate)
        {
            // Every coordinate is reported as visible without being read.
            return true;
        }

        /// <inheritdoc/>
        public Coordinate PixelToCoordinate(Point pixel)
        {
            // Hands the pixel straight to the Coordinate constructor that takes a Point, so no
            // projection or view offset is applied.
            return new Coordinate(pixel);
        }

        /// <inheritdoc/>
        public Point LogicalToPixel(Point logical)
        {
            // Logical and pixel space are the same here, so a point such as (40, 25) comes back as
            // (40, 25) in either direction and round trips are exact.
            return logical;
        }

        /// <inheritdoc/>
        public Point PixelToLogical(Point pixel)
        {
            // Mirror of LogicalToPixel; both return their input so either order of conversion
            // gives the same point.
            return pixel;
        }

        /// <inheritdoc/>
        public Coordinate PixelToWorldCoordinate(Point pixel)
        {
            // Delegates rather than duplicating the conversion so world and plain coordinate
            // lookups can never disagree.
            return this.PixelToCoordinate(pixel);
        }

        /// <inheritdoc />
        public Point? CoordinateToPixel(Coordinate coordinate)
        {
            // Longitude becomes X and latitude becomes Y, so latitude 48.1 and longitude 11.6 give
            // the point (11.6, 48.1); the nullable result is never null here.
            return new Point(coordinate.Longitude, coordinate.Latitude);
        }

        /// <inheritdoc/>
        public void ZoomIn()
        {
        }

        /// <inheritdoc/>
        public void ZoomOut()
        {
        }

        /// <inheritdoc/>
        public void Pan(int horizontal, int vertical)
        {
        }

        /// <inheritdoc />
        public void StartContinuousPan(double horizontal, double vertical)
        {
        }

        /// <inheritdoc />
        public void EndContinuousPan()
        {
        }

        /// <inheritdoc />
        public void ShowDashboard()
        {
        }

        /// <inheritdoc />
        public void HideDashboard()
        {
        }

        /// <inheritdoc />
        public void Focus()
        {
        }

        /// <inheritdoc/>
        public void SetMaxZoomLevel(int zoomLevel)
        {
        }

        /// <inheritdoc/>
        public int GetMaxZoomLevel()
        {
            // Matches GetZoomLevel so the current zoom always equals the maximum, consistent with
            // CanZoomIn and CanZoomOut being false.
            return 1;
        }

        /// <inheritdoc/>
        public void OptimizeMapView(List<Coordinate> coordinates)
        {
        }

        /// <inheritdoc/>
        public void SetCenter(Coordinate coordinate)
        {
        }

        /// <inheritdoc/>
        public void SetCenterAndZoomLevelFromMeters(Coordinate coordinate, double meters)
        {
        }

        /// <inheritdoc/>
        public void SetHeading(Heading heading)
        {
        }

        /// <inheritdoc/>
        public void SetZoomLevel(double level)
        {
        }

        /// <inheritdoc/>
        public void SetZoomLevelFromMeters(double meters)
        {
        }

        /// <inheritdoc/>
        public double GetZoomLevel()
        {
            // Fixed value; SetZoomLevel and the meter-based setters store nothing, so this never
            // changes.
            return 1.0;
        }

        /// <inheritdoc/>
        public Coordinate GetCenter()
        {
            // Returns the Empty coordinate whatever SetCenter or OptimizeMapView received, since
            // neither keeps its argument.
            return Coordinate.Empty;
        }

        /// <inheritdoc />
        public MapStyle? GetMapStyle()
        {
            // Agrees with GetMapMode, which also reports Road.
            return MapStyle.Road;
        }

        /// <inheritdoc />
        public double GetScale(double latitude)
        {
            // Zero for every latitude; callers that divide by the scale need to handle it.
            return 0;
        }

        /// <inheritdoc />
        public Size GetMapControlSize()
        {
            // Uses the layout-measured size, so before the first layout pass this reports 0 by 0.
            return new Size(this.ActualWidth, this.ActualHeight);
        }

        /// <inheritdoc />
        public ImageSource DrawToImage()
        {
            // No image is produced, so callers must handle a null result.
            return null;
        }

        /// <inheritdoc />
        public MapMode GetMapMode() => MapMode.Road;

        /// <inheritdoc />
        public int GetOrientationRotationOffset()
        {
            // No orientation offset is applied, matching the zero heading.
            return 0;
        }

        /// <inheritdoc />
        public double GetHeading()
        {
            // Fixed at zero because SetHeading stores nothing.
            return 0;
        }

        /// <inheritdoc />
        public SegmentVisibility SegmentToPixel(Coordinate from, Coordinate to, out Point? startPoint, out Point? endPoint)
        {
            // Both out points are set to non-null (0, 0) values rather than left null.
            startPoint = new Point();
            endPoint = new Point();
            // Callers should check this NotVisible result before using the out points, which hold
            // placeholders and not projected positions.
            return SegmentVisibility.NotVisible;
        }

        /// <inheritdoc />
        public LatLngRectangle GetViewArea(bool withProjectionCorrection)
        {
            // A default rectangle is returned whether or not projection correction is requested.
            return new LatLngRectangle();
        }

        /// <inheritdoc />
        public bool IsSegmentVisible(ITrajectorySegment segment)
        {
            // Every segment, including null, counts as visible because the argument is never read.
            return true;
        }

        /// <inheritdoc />
        public void SetBackgroundColor(Color color)
        {
        }

        /// <inheritdoc />
        public void SetMapInformation(IMapInformation info)
        {
        }

        /// <inheritdoc />
        public void Dispose()
        {
        }
    }
}
