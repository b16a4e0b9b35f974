// Stand-in for the SDK's geographical location of an entity.
namespace Lantedor.Sdk
{
    public class GeoCoordinate
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }

        public override string ToString() => $"{Latitude},{Longitude}";
    }
}
