// Stand-in for the host platform's collection of polygons (regions drawn on a map) (Lantedor.Platform.Interfaces.LicensePlateManagement.IPolygonCollection).
namespace Lantedor.Platform.Interfaces.LicensePlateManagement
{
    public interface IPolygonCollection
    {
    }
}
