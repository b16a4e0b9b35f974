// Stand-in for the host platform's page that shows a tile layout.
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ITileLayoutHost
    {
        /// <summary>The layout the page shows now.</summary>
        ITileLayout DisplayedLayout { get; }
    }
}
