// Stand-in for GMap.NET.GPoint: a point in pixel or tile coordinates.
namespace GMap.NET
{
    public struct GPoint
    {
        public static readonly GPoint Empty = new GPoint();

        public GPoint(long x, long y)
        {
            X = x;
            Y = y;
        }

        public long X { get; set; }

        public long Y { get; set; }
    }
}
