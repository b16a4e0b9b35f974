// Stand-in for the host platform's content of a whole tile layout (the tiles' contents saved together as one layout).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ITileLayoutContent
    {
    }
}
