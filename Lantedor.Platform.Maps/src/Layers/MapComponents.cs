using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Xml;
using Lantedor.Geometry;
using Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem;

namespace Lantedor.Platform.Maps.Layers
{
    /// <summary>
    /// Provides information for the map icon tags
    /// </summary>
    public sealed class MapIcon
    {
        /// <summary>
        /// True when the icon url is an actual URL
        /// false when icon is a string containing a PNG image
        /// </summary>
        public bool IsUri { get; private set; }

        /// <summary>
        /// The icon URL or empty if icon is not an URL
        /// </summary>
        public string IconUri { get; private set; }

        /// <summary>
        /// A byte array containing the PNG image file or null if icon is an URL
        /// </summary>
        public byte[] IconEmbedded { get; private set; }

        /// <summary>
        /// Horizontal hotspot for the icon (AnchorX).
        /// </summary>
        public double HotSpotX { get; set; }

        /// <summary>
        /// If x units are pixels or percentage.
        /// </summary>
        public HotSpotUnits HotSpotXUnits { get; set; }

        /// <summary>
        /// Vertical hotspot of the icon (AnchorY)
        /// </summary>
        public double HotSpotY { get; set; }

        /// <summary>
        /// If y units are pixels or percentage.
        /// </summary>
        public HotSpotUnits HotSpotYUnits { get; set; }

        /// <summary>
        /// Scales the map icon.
        /// </summary>
        public double Scale { get; set; }

        /// <summary>
        /// Initialize MapIcon with default values
        /// </summary>
        public MapIcon()
        {
            // Defaults describe an uninitialized URI icon: empty URI, no bytes, hotspot at 0,0
            // pixels and scale 1, so IsInitialized returns false.
            IsUri = true;
            IconUri = string.Empty;
            IconEmbedded = null;
            HotSpotX = HotSpotY = 0;
            HotSpotXUnits = HotSpotYUnits = HotSpotUnits.Pixels;
            Scale = 1;
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="mapIcon">The MapIcon instance to copy.</param>
        public MapIcon(MapIcon mapIcon)
        {
            IsUri = mapIcon.IsUri;
            IconUri = mapIcon.IconUri;
            if (mapIcon.IconEmbedded != null)
            {
                // The byte array is copied so the new icon and the source never share image data.
                IconEmbedded = new byte[mapIcon.IconEmbedded.Length];
                mapIcon.IconEmbedded.CopyTo(IconEmbedded, 0);
            }
            else
            {
                IconEmbedded = null;
            }

            HotSpotX = mapIcon.HotSpotX;
            HotSpotY = mapIcon.HotSpotY;
            HotSpotXUnits = mapIcon.HotSpotXUnits;
            HotSpotYUnits = mapIcon.HotSpotYUnits;
            Scale =  mapIcon.Scale;
        }

        /// <summary>
        /// Verifies if the icon image has been initialized
        /// </summary>
        /// <returns>true if the icon image has been initialized.  Otherwise, false.</returns>
        public bool IsInitialized()
        {
            // Only the field matching the current mode counts; an embedded icon with a leftover
            // URI is still uninitialized.
            return IsUri ? !string.IsNullOrEmpty(IconUri) : IconEmbedded != null;
        }

        /// <summary>
        /// Sets the icon image as either a URI or a PNG image
        /// </summary>
        /// <param name="isUri">whether it is an URI or Not</param>
        /// <param name="iconUri">URI (valid only if isUri is True)</param>
        /// <param name="iconEmbedded">PNG image string (valid only if isUri is False)</param>
        public void SetImage(bool isUri, string iconUri, byte[] iconEmbedded)
        {
            IsUri = isUri;
            // Switching to embedded mode clears the URI so IsInitialized and ToXml look only at
            // the bytes.
            IconUri = isUri ? iconUri : string.Empty;
            if (isUri)
            {
                IconEmbedded = null;
            }
            else
            {
                // A null array in embedded mode keeps whatever bytes were there before, so an icon
                // already embedded stays initialized.
                if (iconEmbedded != null)
                {
                    IconEmbedded = new byte[iconEmbedded.Length];
                    iconEmbedded.CopyTo(IconEmbedded, 0);
                }
            }
        }

        /// <summary>
        /// Creates an instance of a MapIcon from an Xml instance of an XmlMapIcon.
        /// </summary>
        /// <param name="xmlIcon">Xml instance of an XmlMapIcon.</param>
        /// <returns>An instance of a MapIcon</returns>
        public static MapIcon FromXml(XmlMapIcon xmlIcon)
        {
            MapIcon icon = new MapIcon();
            // Throws if xmlIcon is null; unlike ToXml there is no null fallback here.
            icon.SetImage(xmlIcon.IsUri, xmlIcon.IconUri, xmlIcon.IconEmbedded);
            icon.HotSpotX = xmlIcon.HotSpotX;
            icon.HotSpotXUnits = xmlIcon.HotSpotXUnits;
            icon.HotSpotY = xmlIcon.HotSpotY;
            icon.HotSpotYUnits = xmlIcon.HotSpotYUnits;
            icon.Scale = xmlIcon.Scale;

            return icon;
        }

        /// <summary>
        /// Creates an instance of an XmlMapIcon from an instance of a MapIcon.
        /// </summary>
        /// <param name="mapIcon">An instance of a MapIcon.</param>
        /// <returns>An Xml instance of an XmlMapIcon.</returns>
        public static XmlMapIcon ToXml(MapIcon mapIcon)
        {
            XmlMapIcon xmlMapIcon = new XmlMapIcon();
            // A null icon is written as an empty URI icon with default hotspot and scale, matching
            // the parameterless constructor.
            xmlMapIcon.IsUri = mapIcon == null || mapIcon.IsUri;
            xmlMapIcon.IconUri = mapIcon != null ? mapIcon.IconUri : string.Empty;
            xmlMapIcon.IconEmbedded = null;
            // Bytes are written only in embedded mode, and copied so the XML object does not share
            // the icon's array.
            if (mapIcon != null && !mapIcon.IsUri)
            {
                var embeddedIcon = mapIcon.IconEmbedded;
                if (embeddedIcon != null)
                {
                    xmlMapIcon.IconEmbedded = new byte[embeddedIcon.Length];
                    mapIcon.IconEmbedded.CopyTo(xmlMapIcon.IconEmbedded, 0);
                }
            }
            xmlMapIcon.HotSpotX = mapIcon != null ? mapIcon.HotSpotX : 0;
            xmlMapIcon.HotSpotXUnits = mapIcon != null ? mapIcon.HotSpotXUnits : HotSpotUnits.Pixels;
            xmlMapIcon.HotSpotY = mapIcon != null ? mapIcon.HotSpotY : 0;
            xmlMapIcon.HotSpotYUnits = mapIcon != null ? mapIcon.HotSpotYUnits : HotSpotUnits.Pixels;
            xmlMapIcon.Scale = mapIcon != null ? mapIcon.Scale : 1;
            return xmlMapIcon;
        }
    }

    /// <summary>
    /// Represents a GMapMarker
    /// </summary>
    public abstract class MapMarker
    {
        /// <summary>
        /// Gets or sets the name of the node.
        /// </summary>
        /// <value>
        /// The name of the node.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description of the node.
        /// </summary>
        /// <value>
        /// The description of the node.
        /// </value>
        public string Description { get; set; }

        /// <summary>
        /// Gets absolute positions of the vertices comprising the shape.
        /// </summary>
        /// <value>
        /// The absolute positions.
        /// </value>
        public IList<Coordinate> Points => m_points;

        /// <summary>
        /// Holds the same vertices as the subclass point lists in Coordinate form; subclasses must
        /// add to both lists together.
        /// </summary>
        protected IList<Coordinate> m_points = new List<Coordinate>();

        /// <summary>
        /// Converts a Int32 value to a Color.
        /// </summary>
        /// <param name="argb">The ARGB value.</param>
        public static Color ToColor(int argb)
        {
            // Bytes are taken from the top down as alpha, red, green, blue; for example 0x80FF0000
            // gives alpha 128 and pure red.
            return Color.FromArgb((byte)((argb & 0xff000000) >> 24),
                         (byte)((argb & 0x00ff0000) >> 16),
                         (byte)((argb & 0x0000ff00) >> 8),
                         (byte)((argb & 0x000000ff)));
        }
    }

    /// <summary>
    /// A map point consisting of a latitude and longitude position.
    /// </summary>
    public sealed class MapPoint
    {
        /// <summary>
        /// Gets the longitude.
        /// </summary>
        /// <value>
        /// The longitude.
        /// </value>
        public double Longitude { get; private set; }

        /// <summary>
        /// Gets the latitude.
        /// </summary>
        /// <value>
        /// The latitude.
        /// </value>
        public double Latitude { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MapPoint"/> class.
        /// </summary>
        /// <param name="latitude">The latitude.</param>
        /// <param name="longitude">The longitude.</param>
        public MapPoint(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        /// <summary>
        /// Creates an instance of a MapPoint from an Xml instance of an XmlMapPoint.
        /// </summary>
        /// <param name="xmlPoint">Xml instance of an XmlMapPoint.</param>
        /// <returns>An instance of a MapPoint</returns>
        public static MapPoint FromXml(XmlMapPoint xmlPoint)
        {
            return new MapPoint(xmlPoint.Latitude, xmlPoint.Longitude);
        }

        /// <summary>
        /// Creates an instance of an XmlMapPoint from an instance of a MapPoint.
        /// </summary>
        /// <param name="mapPoint">An instance of a MapPoint.</param>
        /// <returns>An Xml instance of an XmlMapPoint.</returns>
        public static XmlMapPoint ToXml(MapPoint mapPoint)
        {
            return new XmlMapPoint
            {
                Longitude = mapPoint.Longitude,
                Latitude = mapPoint.Latitude
            };
        }

        /// <summary>
        /// Comparison method that checks if a point has the same coordinate
        /// </summary>
        /// <param name="point">The input point to check against</param>
        /// <returns>True if the current MapPoint has the same location on the map as the given MapPoint</returns>
        public bool HasSameCoordinate(MapPoint point)
        {
            if (point != null)
            {
                // Exact floating point equality with no tolerance; a null point always compares as
                // different.
                return Latitude.Equals(point.Latitude) && Longitude.Equals(point.Longitude);
            }

            return false;
        }
    }

    /// <summary>
    /// Represents a map polygon
    /// </summary>
    public class MapPolygon : MapMarker
    {
        /// <summary>
        /// Gets or sets the width of the outline.
        /// </summary>
        /// <value>
        /// The width of the outline or null if undefined.
        /// </value>
        public double? OutlineWidth { get; set; }

        /// <summary>
        /// Gets or sets the color of the outline.
        /// </summary>
        /// <value>
        /// The color of the outline.
        /// </value>
        public int? OutlineColor { get; set; }

        /// <summary>
        /// Gets or sets color of the fill.
        /// </summary>
        /// <value>
        /// The color of the fill.
        /// </value>
        public int? FillColor { get; set; }

        /// <summary>
        /// Gets the list of map points.
        /// </summary>
        /// <value>
        /// The list of map points.
        /// </value>
        public IList<MapPoint> MapPoints => m_mapPoints.AsReadOnly();

        /// <summary>
        /// Gets the list of inner boundaries of subpolygons
        /// </summary>
        /// <value>
        /// The list of inner boundaries
        /// </value>
        public IList<List<MapPoint>> MapInnerPoints => m_mapInnerPoints.AsReadOnly();

        /// <summary>
        /// Adds the specified map point.
        /// </summary>
        /// <param name="point">The map point to add.</param>
        public void Add(MapPoint point)
        {
            m_mapPoints.Add(point);
            // Kept in step with MapPoints so Points holds the outer boundary only; inner
            // boundaries never reach Points.
            m_points.Add(new Coordinate(point.Latitude, point.Longitude));
        }

        /// <summary>
        /// Adds a inner boundary to the polygon.
        /// </summary>
        /// <param name="points">The points of the inner boundary.</param>
        public void AddInnerBoundary(IEnumerable<MapPoint> points)
        {
            // The input is copied into a new list, so later changes to the caller's sequence do
            // not affect the polygon.
            m_mapInnerPoints.Add(points.ToList());
        }

        /// <summary>
        /// Creates an instance of a MapPolygon from an Xml instance of an XmlMapPolygon.
        /// </summary>
        /// <param name="xmlPolygon">Xml instance of an XmlMapPolygon.</param>
        /// <returns>An instance of a MapPolygon</returns>
        public static MapPolygon FromXml(XmlMapPolygonConfiguration xmlPolygon)
        {
            MapPolygon mapPolygon = new MapPolygon()
            {
                Name = xmlPolygon.Name,
                Description = xmlPolygon.Description,
                OutlineWidth = xmlPolygon.OutlineWidth,
                OutlineColor = xmlPolygon.OutlineColor,
                FillColor = xmlPolygon.FillColor
            };

            foreach (XmlMapPoint xmlPoint in xmlPolygon.MapPoints)
            {
                var mapPoint = MapPoint.FromXml(xmlPoint);
                mapPolygon.Add(mapPoint);
            }

            foreach (var xmlInnerPoints in xmlPolygon.InnerMapPoints)
            {
                var mapPoints = xmlInnerPoints.Select(MapPoint.FromXml).ToList();
                // Added directly to the field; AddInnerBoundary would do the same.
                mapPolygon.m_mapInnerPoints.Add(mapPoints);
            }

            return mapPolygon;
        }

        /// <summary>
        /// Creates an instance of an XmlMapPolygon from an instance of a MapPolygon.
        /// </summary>
        /// <param name="mapPolygon">An instance of a MapPolygon.</param>
        /// <returns>An Xml instance of an XmlMapPolygon.</returns>
        public static XmlMapPolygonConfiguration ToXml(MapPolygon mapPolygon)
        {
            XmlMapPolygonConfiguration xmlPolygon = new XmlMapPolygonConfiguration()
            {
                Name = mapPolygon.Name,
                Description = mapPolygon.Description,
                OutlineWidth = mapPolygon.OutlineWidth,
                OutlineColor = mapPolygon.OutlineColor,
                FillColor = mapPolygon.FillColor
            };

            foreach (MapPoint mapPoint in mapPolygon.MapPoints)
            {
                xmlPolygon.MapPoints.Add(MapPoint.ToXml(mapPoint));
            }

            foreach (var mapInnerPoints in mapPolygon.MapInnerPoints)
            {
                // Each inner boundary becomes its own XML list, keeping boundary order and point
                // order for a round trip.
                var xmlInnerPoints = mapInnerPoints.Select(MapPoint.ToXml).ToList();
                xmlPolygon.InnerMapPoints.Add(xmlInnerPoints);
            }

            return xmlPolygon;
        }

        private readonly List<MapPoint> m_mapPoints = new List<MapPoint>();
        private readonly List<List<MapPoint>> m_mapInnerPoints = new List<List<MapPoint>>();
    }

    /// <summary>
    /// Represents a map polyline
    /// </summary>
    public class MapLine : MapMarker
    {
        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>
        /// The width or null if undefined.
        /// </value>
        public double? Width { get; set; }

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        /// <value>
        /// The color.
        /// </value>
        public int? Color { get; set; }

        /// <summary>
        /// Gets the map points.
        /// </summary>
        /// <value>
        /// The map points.
        /// </value>
        public IList<MapPoint> MapPoints => new System.Collections.ObjectModel.ReadOnlyCollection<MapPoint>(m_mapPoints);


        private readonly List<MapPoint> m_mapPoints = new List<MapPoint>();

        /// <summary>
        /// Adds the specified map point.
        /// </summary>
        /// <param name="point">The map point to add.</param>
        public void Add(MapPoint point)
        {
            m_mapPoints.Add(point);
            // Each point also goes into Points as a Coordinate so both views stay the same length
            // and order.
            m_points.Add(new Coordinate(point.Latitude, point.Longitude));
        }

        /// <summary>
        /// Creates an instance of a MapLine from an Xml instance of an XmlMapLine.
        /// </summary>
        /// <param name="xmlLine">Xml instance of an XmlMapLine.</param>
        /// <returns>An instance of a MapLine</returns>
        public static MapLine FromXml(XmlMapLineConfiguration xmlLine)
        {
            MapLine mapLine = new MapLine
            {
                Name = xmlLine.Name,
                Description = xmlLine.Description,
                Width = xmlLine.Width,
                Color = xmlLine.Color
            };

            foreach (XmlMapPoint xmlPoint in xmlLine.MapPoints)
            {
                var mapPoint = MapPoint.FromXml(xmlPoint);
                mapLine.Add(mapPoint);
            }

            return mapLine;
        }

        /// <summary>
        /// Creates an instance of an XmlMapLine from an instance of a MapLine.
        /// </summary>
        /// <param name="mapLine">An instance of a MapLine.</param>
        /// <returns>An Xml instance of an XmlMapLine.</returns>
        public static XmlMapLineConfiguration ToXml(MapLine mapLine)
        {
            XmlMapLineConfiguration xmlLine = new XmlMapLineConfiguration
            {
                Name = mapLine.Name,
                Description = mapLine.Description,
                Width = mapLine.Width,
                Color = mapLine.Color
            };

            foreach (MapPoint mapPoint in mapLine.MapPoints)
            {
                xmlLine.MapPoints.Add(MapPoint.ToXml(mapPoint));
            }

            return xmlLine;
        }
    }

    /// <summary>
    /// Represents a map symbol
    /// </summary>
    public class MapSymbol : MapMarker
    {
        /// <summary>
        /// Gets or sets the icon URI.
        /// </summary>
        /// <value>
        /// The icon URI.
        /// </value>
        public MapIcon IconUri { get; set; }

        /// <summary>
        /// Gets or sets the highlighted icon URI.
        /// </summary>
        /// <value>
        /// The highlighted icon URI.
        /// </value>
        public MapIcon HighlightIconUri { get; set; }

        /// <summary>
        /// Gets the geographical position of the map symbol.
        /// </summary>
        /// <value>
        /// The geographical position of the map symbol.
        /// </value>
        public MapPoint LatLng { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MapSymbol" /> class.
        /// </summary>
        /// <param name="pt">Geographical position.</param>
        public MapSymbol(MapPoint pt)
        {
            LatLng = pt;
            // A symbol always has exactly one Coordinate, taken from its position; the position
            // cannot change after construction.
            m_points.Add(new Coordinate(pt.Latitude, pt.Longitude));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MapSymbol" /> class.
        /// </summary>
        /// <param name="lat">The latitude.</param>
        /// <param name="lng">The longitude</param>
        public MapSymbol(double lat, double lng)
        {
            LatLng = new MapPoint(lat, lng);
            m_points.Add(new Coordinate(lat, lng));
        }

        /// <summary>
        /// Creates an instance of a MapSymbol from an Xml instance of an XmlMapSymbol.
        /// </summary>
        /// <param name="xmlSymbol">Xml instance of an XmlMapSymbol.</param>
        /// <returns>An instance of a MapSymbol</returns>
        public static MapSymbol FromXml(XmlMapSymbolConfiguration xmlSymbol)
        {
            // Both icon elements must be present; a missing icon makes MapIcon.FromXml throw,
            // although ToXml writes a default icon for a null one.
            return new MapSymbol(MapPoint.FromXml(xmlSymbol.MapPoint))
            {
                Name = xmlSymbol.Name,
                Description = xmlSymbol.Description,
                IconUri = MapIcon.FromXml(xmlSymbol.IconUri),
                HighlightIconUri = MapIcon.FromXml(xmlSymbol.HighlightIconUri)
            };
        }

        /// <summary>
        /// Creates an instance of an XmlMapSymbol from an instance of a MapSymbol.
        /// </summary>
        /// <param name="mapSymbol">An instance of a MapSymbol.</param>
        /// <returns>An Xml instance of an XmlMapSymbol.</returns>
        public static XmlMapSymbolConfiguration ToXml(MapSymbol mapSymbol)
        {
            XmlMapSymbolConfiguration xmlSymbol = new XmlMapSymbolConfiguration
            {
                Name = mapSymbol.Name,
                Description = mapSymbol.Description,
                IconUri = MapIcon.ToXml(mapSymbol.IconUri),
                HighlightIconUri = MapIcon.ToXml(mapSymbol.HighlightIconUri),
                MapPoint = MapPoint.ToXml(mapSymbol.LatLng)
            };

            return xmlSymbol;
        }
    }
}
