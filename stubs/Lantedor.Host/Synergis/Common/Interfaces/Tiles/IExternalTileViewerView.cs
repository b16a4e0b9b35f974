// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.IExternalTileViewerView (view of a tile viewer hosted in an outside window).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface IExternalTileViewerView
    {
    }
}
