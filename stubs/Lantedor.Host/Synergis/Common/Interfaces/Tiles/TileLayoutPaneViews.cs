// Stand-in for the host platform's panes a tile layout shows (the canvas, the report or both).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public enum TileLayoutPaneViews
    {
        Both,
        Canvas,
        Report,
        /// <summary>The canvas and the report pane side by side (the same view as Both).</summary>
        Split = Both,

        /// <summary>The canvas alone (the same view as Canvas).</summary>
        CanvasOnly = Canvas,
    }
}
