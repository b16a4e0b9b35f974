// Stand-in for the host platform's monitoring page (a page that shows a tile layout on a monitor).
namespace Lantedor.Sentinel.Common.Interfaces.Pages
{
    public interface IMonitorPage
    {
        /// <summary>The layout the page shows now.</summary>
        Lantedor.Synergis.Common.Interfaces.Tiles.ITileLayout DisplayedLayout { get; }
    }
}
