using Lantedor.Platform.Interfaces.Tiles;
using Lantedor.Synergis.Common.Interfaces.Tiles;

namespace Lantedor.Synergis.Tiles
{
    /// <summary>
    /// What a tile plug-in is shown for: the layout (page) and tile state it belongs to, the
    /// content group to show and its current content, and the tile's own context (size, toolbar).
    /// </summary>
    public sealed class TilePluginContext : ITilePluginContext
    {
        public TilePluginContext(ITileLayout page, ITileState state, ITileContentGroup contentGroup, ITileContext tileContext)
        {
            Page = page;
            State = state;
            ContentGroup = contentGroup;
            TileContext = tileContext;
        }

        public ITileLayout Page { get; }

        public ITileState State { get; }

        public ITileContentGroup ContentGroup { get; }

        /// <summary>The content of the group shown now, or null.</summary>
        public ITileContent Content => ContentGroup?.Current;

        public ITileContext TileContext { get; }

        /// <summary>The context of no tile: no page, state, content or tile context (what a cleared plug-in is shown).</summary>
        public static TilePluginContext Empty { get; } = new TilePluginContext(null, null, null, null);
    }
}
