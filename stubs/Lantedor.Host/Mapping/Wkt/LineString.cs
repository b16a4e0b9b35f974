// Stand-in for the host platform's map engine library (Lantedor.Mapping.Wkt): a line through points.
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Mapping.Wkt
{
    public class LineString : Geometry
    {
        public LineString(IEnumerable<Point> points)
        {
            Points = points.ToList();
        }

        public IList<Point> Points { get; }
    }
}
