// Stand-in for the host platform's view of a map object that opens a tile (Lantedor.Platform.Interfaces.Maps.ITileMapObjectView).
using Lantedor.Synergis.Common.Interfaces.Tiles;

namespace Lantedor.Platform.Interfaces.Maps
{
    public interface ITileMapObjectView : IMapObjectView
    {
        /// <summary>The tile content to show for the object, or null.</summary>
        ITileContentGroup RetrieveContent();
    }
}
