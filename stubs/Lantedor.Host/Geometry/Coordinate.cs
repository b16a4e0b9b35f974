// Stand-in for the host platform's geographic coordinate (latitude, longitude in degrees); Empty has neither.
namespace Lantedor.Geometry
{
    public struct Coordinate
    {
        public static readonly Coordinate Empty = new Coordinate(double.NaN, double.NaN);

        public Coordinate(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }

        /// <summary>A pixel taken as a coordinate with no projection: its Y as the latitude, its X as the longitude.</summary>
        public Coordinate(System.Windows.Point pixel)
            : this(pixel.Y, pixel.X)
        {
        }

        /// <summary>True when the coordinate has no latitude or no longitude (as <see cref="Empty"/>).</summary>
        public bool IsEmpty => double.IsNaN(Latitude) || double.IsNaN(Longitude);

        public static bool operator ==(Coordinate left, Coordinate right) => left.Equals(right);

        public static bool operator !=(Coordinate left, Coordinate right) => !left.Equals(right);

        public override bool Equals(object obj) => obj is Coordinate other && Latitude.Equals(other.Latitude) && Longitude.Equals(other.Longitude);

        public override int GetHashCode() => Latitude.GetHashCode() * 397 ^ Longitude.GetHashCode();

        /// <summary>The same place; no coordinate (null) or an unknown one gives <see cref="Empty"/>.</summary>
        public static explicit operator Coordinate(System.Device.Location.GeoCoordinate coordinate)
            => coordinate == null || coordinate.IsUnknown ? Empty : new Coordinate(coordinate.Latitude, coordinate.Longitude);
    }
}
