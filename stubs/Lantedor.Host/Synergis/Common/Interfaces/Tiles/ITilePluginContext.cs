// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.ITilePluginContext (context a tile plug-in is shown in).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ITilePluginContext
    {
        /// <summary>The layout (page) the tile belongs to.</summary>
        ITileLayout Page { get; }

        ITileState State { get; }

        ITileContentGroup ContentGroup { get; }

        ITileContent Content { get; }

        Lantedor.Platform.Interfaces.Tiles.ITileContext TileContext { get; }
    }
}
