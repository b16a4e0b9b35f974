// Stand-in for the host platform's polygon helpers: a copy of a polygon, and the same polygon with its corners in a given winding order.
using System.Linq;
using Lantedor.Platform.Interfaces.LicensePlateManagement;

namespace Lantedor.Synergis.Common.Interfaces.XmlBusinessObject
{
    public static class PolygonExtension
    {
        /// <summary>A new polygon with the same id, name and corners (the corners are copied).</summary>
        public static IPolygon Clone(this IPolygon polygon)
        {
            var copy = new Polygon { UniqueId = polygon.UniqueId, Name = polygon.Name };
            foreach (XmlCoordinate point in polygon)
            {
                copy.Add(new XmlCoordinate(point.Longitude, point.Latitude));
            }

            return copy;
        }

        /// <summary>
        /// The polygon with its corners clockwise (or counter-clockwise), X being the longitude and Y the latitude:
        /// the same instance when it already winds that way, else a copy with the corners reversed.
        /// </summary>
        public static IPolygon EnsureCurveOrientation(this IPolygon polygon, bool clockwise)
        {
            var points = polygon.ToList();
            double twiceSignedArea = 0;
            for (int i = 0; i < points.Count; i++)
            {
                XmlCoordinate a = points[i];
                XmlCoordinate b = points[(i + 1) % points.Count];
                twiceSignedArea += (a.X * b.Y) - (b.X * a.Y);
            }

            // A positive area winds counter-clockwise.
            bool isClockwise = twiceSignedArea < 0;
            if (points.Count < 3 || isClockwise == clockwise)
            {
                return polygon;
            }

            var reversed = new Polygon { UniqueId = polygon.UniqueId, Name = polygon.Name };
            for (int i = points.Count - 1; i >= 0; i--)
            {
                reversed.Add(points[i]);
            }

            return reversed;
        }
    }
}
