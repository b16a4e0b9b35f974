/*
 * Draws one KML line or polygon as a WPF StreamGeometry in map pixel space, with the polygon's
 * inner rings cut out as holes. Each constructor takes either a MapLine or a MapPolygon, records
 * its points as coordinates, and computes a bounding box and the mean point. RepositionVisual
 * tests the box against the engine's view area. RenderVisual then redraws the DrawingVisual,
 * projecting each point through MapEngine.CoordinateToPixel and using the KML width and colors or
 * the defaults. Name and Description come from whichever of the line or polygon is set, which lets
 * the KmlLayer hit test identify the visual.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

using Lantedor.Geometry;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.Maps;

namespace Lantedor.Platform.Maps.Layers.Visual
{
    using Geometry = System.Windows.Media.Geometry;
    /// <summary>
    /// Represents a polyline visual from a KML MapObject
    /// A MapObject can only have one of line or polygon not null not both.
    /// </summary>
    public sealed class PolyLineVisual : KmlVisual, IVisualIdentity
    {
        /// <summary>
        /// Stroke width used when neither the line nor the polygon gives one.
        /// </summary>
        private const double DefaultWidth = 1;

        /// <summary>
        /// Each constructor sets one of these two fields and leaves the other null; IsFill, the
        /// brushes and the width all depend on which one is set.
        /// </summary>
        private readonly MapLine m_line;
        private readonly MapPolygon m_polygon;
        /// <summary>
        /// Filled in the constructor, and also holds the hole points added by GeometryFromPoints
        /// during the latest render.
        /// </summary>
        private readonly List<Coordinate> m_coordinates = new List<Coordinate>();
        /// <summary>
        /// Number of outer-ring coordinates for a polygon, and 0 for a line; GetCombinedGeometry
        /// trims m_coordinates back to this count before it appends hole points.
        /// </summary>
        private readonly int m_outerCoordinateCount;

        /// <summary>
        /// Gets the name of the item used for identification.
        /// </summary>
        public string Name
        {
            get
            {
                // Marker is the line, or else the polygon; with neither, the name is empty, and
                // Description follows the same rule.
                if (Marker == null)
                    return string.Empty;
                return Marker.Name;
            }
        }

        /// <summary>
        /// Gets the description of the item used for identification.
        /// </summary>
        public string Description
        {
            get
            {
                if (Marker == null)
                    return string.Empty;
                return Marker.Description;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy; after a render with holes it also holds the hole
        /// coordinates.
        /// </summary>
        public List<Coordinate> Coordinates
        {
            get { return m_coordinates; }
        }

        /// <summary>
        /// Polygons are filled and lines are not; this is also passed as the isFilled flag of each
        /// figure.
        /// </summary>
        public bool IsFill
        {
            get { return m_polygon != null; }
        }

        public MapLine MapLine
        {
            get { return m_line; }
        }

        public MapPolygon MapPolygon
        {
            get { return m_polygon; }
        }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PolyLineVisual"/> class.
        /// </summary>
        /// <param name="line">A KML polyline object</param>
        /// <param name="mapObject"></param>
        public PolyLineVisual(MapLine line, IMapObject mapObject)
            : base(mapObject)
        {
            m_line = line;
            m_polygon = null;

            // The line must be non-null, since its points are read here.
            InitializeMapObject(line.MapPoints);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PolyLineVisual"/> class.
        /// </summary>
        /// <param name="polygon">A KML polygon object</param>
        /// <param name="mapObject"></param>
        public PolyLineVisual(MapPolygon polygon, IMapObject mapObject)
            : base(mapObject)
        {
            m_line = null;
            m_polygon = polygon;

            InitializeMapObject(polygon.MapPoints);
            // Taken right after the outer points are added and before any render appends hole
            // points.
            m_outerCoordinateCount = m_coordinates.Count;
        }

        #endregion Constructors

        /// <summary>
        /// Repositions the visual in the visual tree.
        /// </summary>
        /// <param name="mapEngine">The map engine.</param>
        public override void RepositionVisual(IMapEngine mapEngine)
        {
            if (mapEngine != null)
            {
                // Visible only when the view area overlaps the box from the constructor; outside
                // it the visual is still redrawn, but blank.
                LatLngRectangle latLngRectangle = mapEngine.GetViewArea(true);
                bool isVisible = latLngRectangle.IntersectWith(m_boundingBox);
                RenderVisual(new Point(), isVisible);
            }
        }

        /// <summary>
        /// Opening the drawing context replaces the previous content, so a false isVisible or a
        /// Visibility other than Visible leaves the visual blank. Nothing happens while no engine
        /// is set.
        /// </summary>
        public void RenderVisual(Point pt, bool isVisible)
        {
            if (MapEngine == null)
            {
                return;
            }

            using (DrawingContext ctx = RenderOpen())
            {
                if (isVisible)
                {
                    if (Visibility == Visibility.Visible)
                    {
                        var points = GetPoints();

                        StreamGeometry streamGeometry = new StreamGeometry();
                        using (var sgctx = streamGeometry.Open())
                        {
                            // First needs at least one point.
                            var pointsArray = points as MapPoint[] ?? points.ToArray();
                            var firstPoint = pointsArray.First();
                            var coordinate = new Coordinate(firstPoint.Latitude, firstPoint.Longitude);

                            var pixel = MapEngine.CoordinateToPixel(coordinate);

                            bool pointWasAdded = false;
                            if (pixel.HasValue)
                            {
                                // The figure is closed when the first and last points share a
                                // coordinate: A,B,C,A is closed and A,B,C is open. If the first
                                // point has no pixel, no figure is begun and the whole outline is
                                // skipped.
                                sgctx.BeginFigure(pixel.Value,
                                    IsFill,
                                    pointsArray.First().HasSameCoordinate(pointsArray.Last()));
                                pointWasAdded = true;
                            }

                            var pointsList = new List<Point>();
                            // Points that project to no pixel are dropped, so the outline joins
                            // the neighbours on either side of them.
                            foreach (var point in pointsArray.Skip(1))
                            {
                                coordinate = new Coordinate(point.Latitude, point.Longitude);

                                pixel = MapEngine.CoordinateToPixel(coordinate);
                                if (pixel.HasValue)
                                {
                                    pointsList.Add(pixel.Value);
                                }
                            }
                            if (pointWasAdded)
                            {
                                // All remaining pixels are added in one call as stroked,
                                // smooth-joined segments.
                                sgctx.PolyLineTo(pointsList, true, true);
                            }
                        }

                        // The fill brush is null for lines; for polygons with inner rings, the
                        // holes are subtracted before drawing.
                        ctx.DrawGeometry(
                            GetFillColor(),
                            new Pen(GetStrokeColor(), GetWidth()),
                            IsInnerBoundaryDefined
                                ? GetCombinedGeometry(streamGeometry)
                                : streamGeometry);
                    }
                }
            }
        }

        #region Private

        /// <summary>
        /// Initializes visual boundaries and coordinates from a map object points
        /// </summary>
        /// <param name="points">MapPointsin Lat/Long</param>
        private void InitializeMapObject(IEnumerable<MapPoint> points)
        {
            // Turns the points into an array once, so the count and the loop see the same points.
            MapPoint[] mapPoints = points as MapPoint[] ?? points.ToArray();
            int count = mapPoints.Length;

            // With no points, the box and location keep their defaults and m_coordinates stays
            // empty.
            if (count > 0)
            {
                // Start values are the opposite extremes of the valid ranges, so the first point
                // replaces all four.
                double minLat = 90;
                double minLng = 180;
                double maxLat = -90;
                double maxLng = -180;
                double lat = 0;
                double lng = 0;

                foreach (var point in mapPoints)
                {
                    double latitude = point.Latitude;
                    double longitude = point.Longitude;

                    minLat = Math.Min(minLat, latitude);
                    minLng = Math.Min(minLng, longitude);
                    maxLat = Math.Max(maxLat, latitude);
                    maxLng = Math.Max(maxLng, longitude);

                    lat += point.Latitude;
                    lng += point.Longitude;

                    m_coordinates.Add(new Coordinate(point.Latitude, point.Longitude));
                }

                // Arguments are max latitude, min longitude, min latitude, max longitude; points
                // (10, 20) and (12, 24) give 12, 20, 10, 24.
                m_boundingBox = new LatLngRectangle(maxLat, minLng, minLat, maxLng);
                // Mean of the points, not the centre of the box: (10, 20), (10, 20), (16, 26) give
                // (12, 22), while the box centre is (13, 23).
                m_coordinate = new Coordinate(lat / (double)count, lng / (double)count);
            }
        }

        /// <summary>
        /// Gets a list of map points, can be from a <see cref="MapLine"/> or <see cref="MapPolygon"/>.
        /// </summary>
        /// <returns></returns>
        private IEnumerable<MapPoint> GetPoints()
        {
            // The line is used if set; otherwise the polygon's outer points.
            if (m_line != null)
            {
                return m_line.MapPoints;
            }

            if (m_polygon != null)
            {
                return m_polygon.MapPoints;
            }

            return null;
        }

        /// <summary>
        /// Gets the width of the line or polyline.
        /// </summary>
        /// <returns>The width</returns>
        private double GetWidth()
        {
            // Starts at 1; a line width of 3 gives 3, and for a polygon its outline width is used
            // instead.
            double width = DefaultWidth;

            if (m_line != null && m_line.Width.HasValue)
            {
                width = m_line.Width.Value;
            }

            if (m_polygon != null && m_polygon.OutlineWidth.HasValue)
            {
                width = m_polygon.OutlineWidth.Value;
            }

            return width;
        }

        /// <summary>
        /// Gets the polyline or polygon outline color
        /// </summary>
        /// <returns></returns>
        private Brush GetStrokeColor()
        {
            // Default outline is blue at alpha 127, about half opaque, used when the KML gives no
            // color.
            SolidColorBrush color = new SolidColorBrush(Color.FromArgb(127, 0, 0, 255));  // #7F0000FF

            if (m_line != null && m_line.Color.HasValue)
            {
                color = new SolidColorBrush(MapMarker.ToColor(m_line.Color.Value));
            }

            if (m_polygon != null && m_polygon.OutlineColor.HasValue)
            {
                color = new SolidColorBrush(MapMarker.ToColor(m_polygon.OutlineColor.Value));
            }

            return color;
        }

        /// <summary>
        /// Gets a polygon fill color
        /// </summary>
        /// <returns>A color of a polygon</returns>
        private Brush GetFillColor()
        {
            // Lines have no fill, so the null brush draws only the stroke.
            if (m_line != null)
            {
                return null;
            }

            // Default polygon fill is blue at alpha 63, about a quarter opaque.
            SolidColorBrush color = new SolidColorBrush(Color.FromArgb(63, 0, 0, 255));   // #3F0000FF

            if (m_polygon != null && m_polygon.FillColor.HasValue)
            {
                color = new SolidColorBrush(MapMarker.ToColor(m_polygon.FillColor.Value));
            }

            return color;
        }

        /// <summary>
        /// Builds one figure for a ring the same way RenderVisual builds the outer outline, and
        /// appends every ring coordinate to Coordinates, including points that have no pixel.
        /// </summary>
        private Geometry GeometryFromPoints(IEnumerable<MapPoint> mapPoints)
        {
            StreamGeometry streamGeometry = new StreamGeometry();
            using (var sgctx = streamGeometry.Open())
            {
                var pointsArray = mapPoints as MapPoint[] ?? mapPoints.ToArray();
                var firstPoint = pointsArray.First();
                var coordinate = new Coordinate(firstPoint.Latitude, firstPoint.Longitude);
                Coordinates.Add(coordinate);


                var pixel = MapEngine.CoordinateToPixel(coordinate);

                bool pointWasAdded = false;
                if (pixel.HasValue)
                {
                    sgctx.BeginFigure(pixel.Value, IsFill, pointsArray.First().HasSameCoordinate(pointsArray.Last()));
                    pointWasAdded = true;
                }

                var pointsList = new List<Point>();
                foreach (var point in pointsArray.Skip(1))
                {
                    coordinate = new Coordinate(point.Latitude, point.Longitude);

                    pixel = MapEngine.CoordinateToPixel(coordinate);
                    Coordinates.Add(coordinate);
                    if (pixel.HasValue)
                    {
                        pointsList.Add(pixel.Value);
                    }
                }

                if (pointWasAdded)
                {
                    sgctx.PolyLineTo(pointsList, true, true);
                }
            }

            return streamGeometry;

        }

        private Geometry GetCombinedGeometry(Geometry streamGeometry)
        {
            // Guard for callers: RenderVisual calls this only when inner rings exist.
            if (!IsInnerBoundaryDefined)
            {
                throw new InvalidOperationException("Calling GetCombinedGeometry without inner boundaries is not allowed");
            }

            // Drops the hole coordinates of the previous render so repeated renders do not grow
            // the list: 5 outer points and one 4-point hole give 9 entries after a render, trimmed
            // back to 5 here.
            m_coordinates.RemoveRange(m_outerCoordinateCount, m_coordinates.Count - m_outerCoordinateCount);

            foreach (var mapPointList in MapPolygon.MapInnerPoints)
            {
                var innerGeometry = GeometryFromPoints(mapPointList);
                // Exclude subtracts each hole from the accumulated outline, one ring at a time.
                streamGeometry = Geometry.Combine(streamGeometry, innerGeometry, GeometryCombineMode.Exclude, null);
            }

            return streamGeometry;
        }

        /// <summary>
        /// False for lines, since MapPolygon is then null.
        /// </summary>
        private bool IsInnerBoundaryDefined => MapPolygon?.MapInnerPoints.Count > 0;

        /// <summary>
        /// The line if set, else the polygon cast to MapMarker; null if neither is set.
        /// </summary>
        private MapMarker Marker => MapLine ?? (MapMarker)MapPolygon;
        #endregion Private
    }
}
