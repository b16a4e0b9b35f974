// Stand-in for the host platform's map engine library (Lantedor.Mapping.Wkt): a polygon, its exterior ring and interior rings (holes).
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Mapping.Wkt
{
    public class Polygon : Geometry
    {
        public Polygon(IEnumerable<Point> exteriorRing)
            : this(new LinearRing(exteriorRing), Enumerable.Empty<LinearRing>())
        {
        }

        public Polygon(LinearRing exteriorRing, IEnumerable<LinearRing> interiorRings)
        {
            ExteriorRing = exteriorRing;
            InteriorRings = interiorRings.ToList();
        }

        public LinearRing ExteriorRing { get; }

        public IList<LinearRing> InteriorRings { get; }
    }
}
