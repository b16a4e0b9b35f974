// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): the contract of a map engine (the calls and events 034's engines implement).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using Lantedor.Geolocation;
using Lantedor.Geometry;

namespace Lantedor.Mapping.Interface
{
    public interface IMapEngine : IDisposable
    {
        GeoReference GeoReference { get; set; }

        IMapEngineFeaturesSet FeaturesSet { get; }

        bool CanZoomIn { get; }

        bool CanZoomOut { get; }

        bool IsMapLoaded { get; }

        bool LockDisplay { get; set; }

        bool LockZoom { get; set; }

        bool IsPanning { get; }

        int MinAngleToRotateMap { get; set; }

        bool SnapMapRotationTo90Degrees { get; set; }

        bool IsGeoLocalized { get; }

        RotateTransform RotateTransform { get; }

        ScaleTransform ScaleTransform { get; }

        object UnderlyingMapControl { get; }

        event EventHandler ViewChanged;

        event EventHandler StartPan;

        event EventHandler<PanningEventArgs> EndPan;

        event EventHandler<PanningProgressEventArgs> PanningProgress;

        event EventHandler StartZoom;

        event EventHandler EndZoom;

        event EventHandler Zooming;

        event EventHandler ModeInitialized;

        event EventHandler MapLoaded;

        event EventHandler MapStyleChanged;

        event EventHandler Refreshed;

        event EventHandler<SizeChangedEventArgs> SizeChanged;

        event EventHandler<ModeNotAvailableEventArgs> ModeNotAvailable;

        event EventHandler<CenterPointChangedEventArgs> CenterPointChanged;

        event EventHandler<MapMouseEventArgs> MouseMove;

        event EventHandler<MapMouseEventArgs> MouseUp;

        event EventHandler<HandledEventArgs> MouseDown;

        event EventHandler<RotationEventArgs> MapRotated;

        event EventHandler Ready;

        bool TestLicenseKey(string license);

        void RaiseEventOnMap(RoutedEventArgs eventArgs);

        void ZoomOnCoordinate(Coordinate coordinate);

        void Load();

        void Activate(string license);

        void Clear();

        void ForwardEvent(RoutedEventArgs e);

        bool IsPositionVisible(Coordinate coordinate);

        Coordinate PixelToCoordinate(Point pixel);

        Point LogicalToPixel(Point logical);

        Point PixelToLogical(Point pixel);

        Coordinate PixelToWorldCoordinate(Point pixel);

        Point? CoordinateToPixel(Coordinate coordinate);

        void ZoomIn();

        void ZoomOut();

        void Pan(int horizontal, int vertical);

        void StartContinuousPan(double horizontal, double vertical);

        void EndContinuousPan();

        void ShowDashboard();

        void HideDashboard();

        void Focus();

        void SetMaxZoomLevel(int zoomLevel);

        int GetMaxZoomLevel();

        void OptimizeMapView(List<Coordinate> coordinates);

        void SetCenter(Coordinate coordinate);

        void SetCenterAndZoomLevelFromMeters(Coordinate coordinate, double meters);

        void SetHeading(Heading heading);

        void SetZoomLevel(double level);

        void SetZoomLevelFromMeters(double meters);

        double GetZoomLevel();

        Coordinate GetCenter();

        MapStyle? GetMapStyle();

        double GetScale(double latitude);

        Size GetMapControlSize();

        ImageSource DrawToImage();

        MapMode GetMapMode();

        int GetOrientationRotationOffset();

        double GetHeading();

        SegmentVisibility SegmentToPixel(Coordinate from, Coordinate to, out Point? startPoint, out Point? endPoint);

        LatLngRectangle GetViewArea(bool withProjectionCorrection);

        bool IsSegmentVisible(ITrajectorySegment segment);

        void SetBackgroundColor(Color color);

        void SetMapInformation(IMapInformation info);
    }
}
