/*
 * Three values naming vertical, horizontal or grid splitting.
 */
namespace Lantedor.Synergis.Tiles.Designer
{
    public enum SplitType
    {
        Vertical,
        Horizontal,
        Grid
    }
}
