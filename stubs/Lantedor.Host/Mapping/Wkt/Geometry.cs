// Stand-in for the host platform's map engine library (Lantedor.Mapping.Wkt): the base of the WKT geometries, read and written through a serializer.
using System.Collections.Generic;
using System.Linq;
using Lantedor.Mapping.Wkt.Serialization;

namespace Lantedor.Mapping.Wkt
{
    public abstract class Geometry
    {
        public static Geometry Deserialize<TSerializer>(string text) where TSerializer : IGeometrySerializer, new()
        {
            return new TSerializer().Deserialize(text);
        }

        public string SerializeString<TSerializer>() where TSerializer : IGeometrySerializer, new()
        {
            return new TSerializer().Serialize(this);
        }

        /// <summary>Null or no polygons give null, one gives that polygon, several a multipolygon.</summary>
        public static Geometry FromPolygons(IEnumerable<Polygon> polygons)
        {
            var list = polygons?.ToList();
            if (list == null || list.Count == 0)
            {
                return null;
            }

            return list.Count == 1 ? (Geometry)list[0] : new MultiPolygon(list);
        }
    }
}
