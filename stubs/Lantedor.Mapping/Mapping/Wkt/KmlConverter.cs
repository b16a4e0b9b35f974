// Stand-in for the host platform's map engine library (Lantedor.Mapping.Wkt): reads the polygons of a KML text or a KML/KMZ file.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using SharpKml.Dom;
using SharpKml.Engine;

namespace Lantedor.Mapping.Wkt
{
    public static class KmlConverter
    {
        /// <summary>Each KML polygon's outer ring as a WKT polygon, X = longitude, Y = latitude.</summary>
        public static IEnumerable<Polygon> KmlToPolygons(string kml)
        {
            return ReadPolygons(kml)
                .Where(p => p.OuterBoundary?.LinearRing?.Coordinates != null)
                .Select(p => new Polygon(p.OuterBoundary.LinearRing.Coordinates.Select(c => new Point(c.Longitude, c.Latitude))))
                .ToList();
        }

        /// <summary>The KML polygons of a .kml file, or of the KML documents inside a .kmz file.</summary>
        public static IEnumerable<SharpKml.Dom.Polygon> ImportKml(string filePath)
        {
            if (!string.Equals(Path.GetExtension(filePath), ".kmz", System.StringComparison.OrdinalIgnoreCase))
            {
                return ReadPolygons(File.ReadAllText(filePath));
            }

            using (var stream = File.OpenRead(filePath))
            {
                var kmz = KmzFile.Open(stream);
                return kmz.Files.Where(f => string.Equals(Path.GetExtension(f), ".kml", System.StringComparison.OrdinalIgnoreCase))
                    .SelectMany(f => ReadPolygons(Encoding.UTF8.GetString(kmz.ReadFile(f))))
                    .ToList();
            }
        }

        private static IEnumerable<SharpKml.Dom.Polygon> ReadPolygons(string kml)
        {
            var parser = new Parser();
            parser.ParseString(kml, false);
            return parser.Root == null ? Enumerable.Empty<SharpKml.Dom.Polygon>() : parser.Root.Flatten().OfType<SharpKml.Dom.Polygon>().ToList();
        }
    }
}
