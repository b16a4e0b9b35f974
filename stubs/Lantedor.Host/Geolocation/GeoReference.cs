// Stand-in for the host platform's geolocation library (Lantedor.Geolocation): the geographic reference of a map.
namespace Lantedor.Geolocation
{
    public class GeoReference
    {
    }
}
