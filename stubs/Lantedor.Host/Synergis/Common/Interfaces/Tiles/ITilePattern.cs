// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.ITilePattern (pattern of tiles (how a canvas is divided)).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ITilePattern
    {
    }
}
