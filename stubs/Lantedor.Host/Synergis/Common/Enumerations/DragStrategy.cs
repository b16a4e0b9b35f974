// Stand-in for the host platform's way a dashboard widget is dragged: moved, or resized from one edge or corner.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum DragStrategy
    {
        None,
        Auto,
        Move,
        ResizeLeft,
        ResizeRight,
        ResizeTop,
        ResizeBottom,
        ResizeBottomLeft,
        ResizeBottomRight,
        ResizeLeftTop,
        ResizeRightTop,
    }
}
