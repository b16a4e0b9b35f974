// Stand-in for the host platform's panes a tile layout shows (the canvas, the report or both).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public enum TileLayoutPaneViews
    {
        Both,
        Canvas,
        Report,
    }
}
