// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.IDashboardViewer (viewer of a dashboard).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface IDashboardViewer
    {
        /// <summary>The order among viewers (lower first).</summary>
        int Priority { get; }

        bool IsSupported(ITilePluginContext context);

        IDashboardViewerView CreateView();
    }
}
