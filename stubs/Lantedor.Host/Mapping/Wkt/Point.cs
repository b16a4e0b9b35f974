// Stand-in for the host platform's map engine library (Lantedor.Mapping.Wkt): a point, X and Y each possibly missing.
namespace Lantedor.Mapping.Wkt
{
    public class Point : Geometry
    {
        public Point(double? x, double? y)
        {
            X = x;
            Y = y;
        }

        public double? X { get; }

        public double? Y { get; }
    }
}
