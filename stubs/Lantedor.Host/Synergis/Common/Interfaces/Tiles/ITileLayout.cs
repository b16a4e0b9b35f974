// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.ITileLayout (a canvas of tiles that a layout is saved from).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ITileLayout : System.ICloneable
    {
        /// <summary>Whether the layout shows its video fullscreen.</summary>
        bool IsFullscreenVideo { get; set; }

        /// <summary>The pattern dividing the canvas in tiles.</summary>
        ITilePattern Pattern { get; set; }

        /// <summary>Whether the pane to pick contents is shown.</summary>
        bool IsSelectorPaneVisible { get; set; }
    }
}
