// Stand-in for the host platform's map engine library (Lantedor.Mapping.Wkt): a closed line, the ring of a polygon.
using System.Collections.Generic;

namespace Lantedor.Mapping.Wkt
{
    public class LinearRing : LineString
    {
        public LinearRing(IEnumerable<Point> points)
            : base(points)
        {
        }
    }
}
