// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.ITilePropertyBuilder (builder of tile properties).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ITilePropertyBuilder
    {
    }
}
