// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.ITileViewerView (view of a tile viewer).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ITileViewerView
    {
    }
}
