// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.ITileViewer (viewer component shown in a tile).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ITileViewer
    {
    }
}
