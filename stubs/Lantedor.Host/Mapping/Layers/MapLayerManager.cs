// Stand-in for the host platform's map library (Lantedor.Mapping.Layers.MapLayerManager): the manager of a map's layers.
namespace Lantedor.Mapping.Layers
{
    public class MapLayerManager
    {
    }
}
