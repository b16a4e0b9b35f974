// Stand-in for the host platform's map item drawn as a polygon (Lantedor.Platform.Interfaces.Maps.IPolygonItem).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IPolygonItem
    {
    }
}
