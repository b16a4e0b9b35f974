// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.ITileLayout (a canvas of tiles that a layout is saved from).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ITileLayout
    {
        /// <summary>Whether the layout shows its video fullscreen.</summary>
        bool IsFullscreenVideo { get; set; }
    }
}
