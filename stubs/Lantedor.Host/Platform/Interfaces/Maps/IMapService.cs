// Stand-in for the host platform's workspace maps service (Lantedor.Platform.Interfaces.Maps.IMapService).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapService
    {
    }
}
