// Stand-in for the host platform's Lantedor.Platform.Interfaces.Tiles.ITileContext (context of one tile (its size and toolbar)).
namespace Lantedor.Platform.Interfaces.Tiles
{
    public interface ITileContext
    {
        /// <summary>The height of the tile's toolbar.</summary>
        double ToolbarHeight { get; }

        event System.EventHandler ToolbarHeightChanged;
    }
}
