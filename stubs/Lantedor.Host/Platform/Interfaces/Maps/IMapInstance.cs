// Stand-in for the host platform's one shown map (Lantedor.Platform.Interfaces.Maps.IMapInstance).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapInstance
    {
    }
}
