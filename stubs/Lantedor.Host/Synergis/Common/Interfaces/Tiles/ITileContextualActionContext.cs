// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.ITileContextualActionContext (contextual-action context of a tile).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ITileContextualActionContext
    {
    }
}
