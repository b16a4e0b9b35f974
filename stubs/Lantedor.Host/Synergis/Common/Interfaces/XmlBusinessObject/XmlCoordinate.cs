// Stand-in for the host platform's serializable geographic coordinate (Lantedor.Synergis.Common.Interfaces.XmlBusinessObject).
namespace Lantedor.Synergis.Common.Interfaces.XmlBusinessObject
{
    public class XmlCoordinate
    {
        public XmlCoordinate()
        {
        }

        public XmlCoordinate(double longitude, double latitude)
        {
            Longitude = longitude;
            Latitude = latitude;
        }

        public double Longitude { get; set; }

        public double Latitude { get; set; }

        /// <summary>The longitude, as the X of a point.</summary>
        public double X => Longitude;

        /// <summary>The latitude, as the Y of a point.</summary>
        public double Y => Latitude;

        /// <summary>The same place as a geometry coordinate.</summary>
        public static implicit operator Lantedor.Geometry.Coordinate(XmlCoordinate coordinate)
            => new Lantedor.Geometry.Coordinate(coordinate.Latitude, coordinate.Longitude);

        /// <summary>The coordinate as text, "longitude;latitude" in the invariant culture (no ',' or '|', the separators of the lists that hold it).</summary>
        public string Serialize()
            => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0};{1}", Longitude, Latitude);
    }
}
