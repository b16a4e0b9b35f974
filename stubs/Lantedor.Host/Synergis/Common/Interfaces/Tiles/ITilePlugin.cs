// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.ITilePlugin (a plug-in shown in a tile).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ITilePlugin
    {
    }
}
