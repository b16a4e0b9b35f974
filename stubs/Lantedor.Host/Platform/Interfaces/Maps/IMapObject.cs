// Stand-in for the host platform's object shown on a map (Lantedor.Platform.Interfaces.Maps.IMapObject).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapObject
    {
        double Latitude { get; }

        double Longitude { get; }
    }
}
