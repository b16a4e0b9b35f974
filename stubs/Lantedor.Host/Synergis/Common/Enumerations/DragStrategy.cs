// Stand-in for the host platform's way a dashboard widget is dragged (moved or resized by one side or corner).
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum DragStrategy
    {
        None,
        Auto,
        Move,
        ResizeLeft,
        ResizeTop,
        ResizeRight,
        ResizeBottom,
        ResizeLeftTop,
        ResizeRightTop,
        ResizeBottomLeft,
        ResizeBottomRight,
    }
}
