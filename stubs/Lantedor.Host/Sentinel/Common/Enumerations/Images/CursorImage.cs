// Stand-in for the host platform's cursor images (the cursors the client draws, by name).
namespace Lantedor.Sentinel.Common.Enumerations.Images
{
    public enum CursorImage
    {
        DragTileCursor,
        CanDragTileCursor,
    }
}
