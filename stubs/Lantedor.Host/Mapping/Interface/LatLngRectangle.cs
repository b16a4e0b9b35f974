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

        /// <summary>The rectangle between the latitudes <paramref name="top"/> and <paramref name="bottom"/> and the longitudes <paramref name="left"/> and <paramref name="right"/>.</summary>
        public LatLngRectangle(double top, double left, double bottom, double right)
            : this(new Lantedor.Geometry.Coordinate(top, left), new Lantedor.Geometry.Coordinate(bottom, right))
        {
        }

        /// <summary>The rectangle <paramref name="width"/> degrees of longitude wide and <paramref name="height"/> degrees of latitude high around <paramref name="center"/>.</summary>
        public LatLngRectangle(Lantedor.Geometry.Coordinate center, double width, double height)
            : this(center.Latitude + height / 2, center.Longitude - width / 2, center.Latitude - height / 2, center.Longitude + width / 2)
        {
        }

        /// <summary>The point halfway between the corners.</summary>
        public Lantedor.Geometry.Coordinate Center => new Lantedor.Geometry.Coordinate((TopLeft.Latitude + BottomRight.Latitude) / 2, (TopLeft.Longitude + BottomRight.Longitude) / 2);

        /// <summary>Whether the point lies inside the rectangle, edges included.</summary>
        public bool Contains(double latitude, double longitude)
            => latitude <= System.Math.Max(TopLeft.Latitude, BottomRight.Latitude) && latitude >= System.Math.Min(TopLeft.Latitude, BottomRight.Latitude)
               && longitude >= System.Math.Min(TopLeft.Longitude, BottomRight.Longitude) && longitude <= System.Math.Max(TopLeft.Longitude, BottomRight.Longitude);

        /// <summary>Two rectangles are equal when both corners are.</summary>
        public static bool operator ==(LatLngRectangle left, LatLngRectangle right) => left.TopLeft.Equals(right.TopLeft) && left.BottomRight.Equals(right.BottomRight);

        public static bool operator !=(LatLngRectangle left, LatLngRectangle right) => !(left == right);

        public override bool Equals(object obj) => obj is LatLngRectangle other && this == other;

        public override int GetHashCode() => TopLeft.GetHashCode() ^ BottomRight.GetHashCode();

        /// <summary>The smallest rectangle that holds all the given points.</summary>
        public LatLngRectangle(System.Collections.Generic.IEnumerable<Lantedor.Geometry.Coordinate> points)
            : this(System.Linq.Enumerable.Max(points, p => p.Latitude), System.Linq.Enumerable.Min(points, p => p.Longitude),
                   System.Linq.Enumerable.Min(points, p => p.Latitude), System.Linq.Enumerable.Max(points, p => p.Longitude))
        {
        }

        /// <summary>The corners as "top,left,bottom,right" written with the given format provider.</summary>
        public string ToString(System.IFormatProvider provider)
            => string.Format(provider, "{0},{1},{2},{3}", TopLeft.Latitude, TopLeft.Longitude, BottomRight.Latitude, BottomRight.Longitude);

        /// <summary>Whether the two rectangles overlap (touching edges count).</summary>
        public bool IntersectWith(LatLngRectangle other)
        {
            return System.Math.Min(TopLeft.Latitude, BottomRight.Latitude) <= System.Math.Max(other.TopLeft.Latitude, other.BottomRight.Latitude)
                && System.Math.Min(other.TopLeft.Latitude, other.BottomRight.Latitude) <= System.Math.Max(TopLeft.Latitude, BottomRight.Latitude)
                && System.Math.Min(TopLeft.Longitude, BottomRight.Longitude) <= System.Math.Max(other.TopLeft.Longitude, other.BottomRight.Longitude)
                && System.Math.Min(other.TopLeft.Longitude, other.BottomRight.Longitude) <= System.Math.Max(TopLeft.Longitude, BottomRight.Longitude);
        }
    }
}
