// Stand-in for the host platform's how a tile plug-in entity is shown (a map, a web page or both).
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public enum TilePluginDisplayMode
    {
        Map,
        Web,
        Composite,
    }
}
