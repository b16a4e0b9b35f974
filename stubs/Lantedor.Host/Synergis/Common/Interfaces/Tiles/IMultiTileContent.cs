// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.IMultiTileContent (content spread over several tiles).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface IMultiTileContent : ITileContentGroup
    {
        
        /// <summary>The content of that tile (null when none).</summary>
        Lantedor.Synergis.Common.Interfaces.Contents.IContent this[int tileId] { get; }
    }
}
