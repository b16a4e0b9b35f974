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

        public double Latitude { get; }
        public double Longitude { get; }

        /// <summary>True for <see cref="Empty"/>: a coordinate without a latitude or a longitude.</summary>
        public bool IsEmpty => double.IsNaN(Latitude) || double.IsNaN(Longitude);
    }
}
