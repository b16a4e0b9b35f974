// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.ITilePluginContent (content shown by a tile plug-in).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ITilePluginContent
    {
    }
}
