// Stand-in for the host platform's helper that tells which edges a dashboard widget resize moves.
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.Interfaces.Dashboard
{
    public static class DragStrategyHelper
    {
        public static bool IsLeft(DragStrategy strategy) =>
            strategy == DragStrategy.ResizeLeft || strategy == DragStrategy.ResizeBottomLeft || strategy == DragStrategy.ResizeLeftTop;

        public static bool IsRight(DragStrategy strategy) =>
            strategy == DragStrategy.ResizeRight || strategy == DragStrategy.ResizeBottomRight || strategy == DragStrategy.ResizeRightTop;

        public static bool IsUp(DragStrategy strategy) =>
            strategy == DragStrategy.ResizeTop || strategy == DragStrategy.ResizeLeftTop || strategy == DragStrategy.ResizeRightTop;

        public static bool IsDown(DragStrategy strategy) =>
            strategy == DragStrategy.ResizeBottom || strategy == DragStrategy.ResizeBottomLeft || strategy == DragStrategy.ResizeBottomRight;
    }
}
