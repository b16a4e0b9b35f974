// Stand-in for the host platform's map host (Lantedor.Platform.Interfaces.Maps.IMapHost).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapHost
    {
    }
}
