// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.ITileViewerView (view of a tile viewer).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ITileViewerView
    {
        /// <summary>Where the view goes over the tile.</summary>
        TileViewPlacement Placement { get; }

        /// <summary>What the view adds to the tile's toolbar (null: nothing).</summary>
        IContentInfoViewer ContentInfoViewer { get; }

        /// <summary>The items the view adds to the tile's context menu (null: none).</summary>
        System.Collections.Generic.IEnumerable<System.Windows.Controls.Control> ContextMenuItems { get; }

        /// <summary>Called before the tile's content changes.</summary>
        void PreUpdate();

        /// <summary>Shows the tile's (new) content.</summary>
        void Update(ITilePluginContext context);

        /// <summary>Draws what the view shows, at that size.</summary>
        void DrawToImage(System.Windows.Media.DrawingContext dc, System.Windows.Size size);
    }
}
