// Stand-in for the host platform's visual of a map object (Lantedor.Platform.Interfaces.Maps.IMapObjectView).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapObjectView
    {
    }
}
