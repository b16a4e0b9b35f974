// Stand-in for the host platform's view of a map object told when its tile opens and closes (Lantedor.Platform.Interfaces.Maps.ITileMapObjectViewCallback).
using System.ComponentModel;

namespace Lantedor.Platform.Interfaces.Maps
{
    public interface ITileMapObjectViewCallback
    {
        void OnTileOpened();

        /// <summary>Called before the tile closes; the view may cancel the close.</summary>
        void OnTileClosing(CancelEventArgs e);

        /// <summary>Called once the tile has closed.</summary>
        void OnTileClosed();
    }
}
