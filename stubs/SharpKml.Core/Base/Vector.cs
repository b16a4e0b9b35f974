// Stand-in for SharpKml.Base.Vector (SharpKml.Core package, not served): one KML coordinate.
namespace SharpKml.Base
{
    public sealed class Vector
    {
        public Vector()
        {
        }

        public Vector(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public Vector(double latitude, double longitude, double altitude)
            : this(latitude, longitude)
        {
            Altitude = altitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public double? Altitude { get; set; }
    }
}
