// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.ITilePluginContext (context a tile plug-in is shown in).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ITilePluginContext
    {
    }
}
