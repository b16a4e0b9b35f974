// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): a latitude/longitude rectangle of the map.
namespace Lantedor.Mapping.Interface
{
    public struct LatLngRectangle
    {
        public static readonly LatLngRectangle Empty = new LatLngRectangle();

        public LatLngRectangle(Lantedor.Geometry.Coordinate topLeft, Lantedor.Geometry.Coordinate bottomRight)
        {
            TopLeft = topLeft;
            BottomRight = bottomRight;
        }

        public Lantedor.Geometry.Coordinate TopLeft { get; }

        public Lantedor.Geometry.Coordinate BottomRight { get; }
    }
}
