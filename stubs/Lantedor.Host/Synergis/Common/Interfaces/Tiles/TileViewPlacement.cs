// Stand-in for the host platform's where a tile view is placed.
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public enum TileViewPlacement
    {
        Normal,
        Extended,
        FullCanvas,
        Base,
        Overlay,
    }
}
