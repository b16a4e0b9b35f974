// Stand-in for the host platform's context of a map shown in a tile (Lantedor.Platform.Interfaces.Maps.IMapControlContext).
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Synergis.Common.Interfaces.Tiles;

namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapControlContext
    {
        IPage Page { get; }

        ITileState TileState { get; }

        ITileContentGroup ContentGroup { get; }

        ITileContent Content { get; }

        /// <summary>Whether the map is shown for editing.</summary>
        bool EditMode { get; }
    }
}
