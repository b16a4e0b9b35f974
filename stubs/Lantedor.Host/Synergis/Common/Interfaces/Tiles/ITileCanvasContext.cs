// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.ITileCanvasContext (context of a canvas of tiles).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ITileCanvasContext
    {
    }
}
