/*
 * Four side values, plus NotLinked, the one value that names no side.
 */
namespace Lantedor.Synergis.Tiles.Designer
{
    public enum RelativeLinePosition
    {
        Left,
        Top,
        Right,
        Bottom,
        NotLinked
    }
}
