// Stand-in for the host platform's geolocation library (Lantedor.Geolocation): a compass heading.
namespace Lantedor.Geolocation
{
    public struct Heading
    {
    }
}
