// Stand-in for the host platform's source of map objects (Lantedor.Platform.Interfaces.Maps.IMapObjectProvider).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapObjectProvider
    {
        void Invalidate(MapUpdate update);
    }
}
