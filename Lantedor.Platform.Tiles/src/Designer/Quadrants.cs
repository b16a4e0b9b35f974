/*
 * Five values naming the left, top, right and bottom sides plus the center.
 */
namespace Lantedor.Synergis.Tiles.Designer
{
    public enum Quadrants
    {
        Left,
        Top,
        Right,
        Bottom,
        Center
    }
}
