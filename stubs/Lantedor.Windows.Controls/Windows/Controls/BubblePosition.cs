// Stand-in for Lantedor.Windows.Controls.BubblePosition (host toolkit's side of its target a bubble popup opens on, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls
{
    public enum BubblePosition
    {
        Left,
        Right,
        BottomCenter,
        Top,
        Default,
        BottomLeft,
        ShapeCenter,
        ToolTip,
        UpRight,
    }
}
