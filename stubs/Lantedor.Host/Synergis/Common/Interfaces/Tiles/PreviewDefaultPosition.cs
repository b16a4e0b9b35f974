// Stand-in for the host platform's default position of a content preview.
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public enum PreviewDefaultPosition
    {
        None,
        Left,
        Right,
        Top,
        Bottom,
    }
}
