// Stand-in for the host platform's content of a whole tile layout (the tiles' contents saved together as one layout).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ITileLayoutContent : ITileContentGroup, IMultiTileContent
    {
        /// <summary>The layout's pattern, serialized.</summary>
        string Pattern { get; set; }

        /// <summary>The layout's pattern (null when none is kept).</summary>
        ITilePattern TilePattern { get; }

        /// <summary>The entities shown in the layout's tiles, in tile order.</summary>
        System.Collections.Generic.IList<System.Guid> Entities { get; set; }
    }
}
