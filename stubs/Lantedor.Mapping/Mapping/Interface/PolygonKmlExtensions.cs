// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): writes drawn polygons as a KML document.
using System.Collections.Generic;
using System.Linq;
using Lantedor.Platform.Interfaces.LicensePlateManagement;
using SharpKml.Base;
using SharpKml.Dom;
using SharpKml.Engine;

namespace Lantedor.Mapping.Interface
{
    public static class PolygonKmlExtensions
    {
        /// <summary>One placemark a polygon, named after it, its points as the outer ring.</summary>
        public static KmlFile ExportToKml(this IEnumerable<IPolygon> polygons)
        {
            var document = new Document();
            foreach (var polygon in polygons)
            {
                var ring = new LinearRing { Coordinates = new CoordinateCollection(polygon.Select(c => new Vector(c.Latitude, c.Longitude))) };
                var kmlPolygon = new SharpKml.Dom.Polygon { OuterBoundary = new OuterBoundary { LinearRing = ring } };
                document.AddFeature(new Placemark { Name = polygon.Name, Geometry = kmlPolygon });
            }

            return KmlFile.Create(new SharpKml.Dom.Kml { Feature = document }, false);
        }
    }
}
