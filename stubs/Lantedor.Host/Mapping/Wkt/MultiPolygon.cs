// Stand-in for the host platform's map engine library (Lantedor.Mapping.Wkt): several polygons.
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Mapping.Wkt
{
    public class MultiPolygon : Geometry
    {
        public MultiPolygon(IEnumerable<Polygon> geometries)
        {
            Geometries = geometries.ToList();
        }

        public IList<Polygon> Geometries { get; }
    }
}
