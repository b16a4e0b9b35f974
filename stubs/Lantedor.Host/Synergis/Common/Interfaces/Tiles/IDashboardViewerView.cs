// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.IDashboardViewerView (view of a dashboard viewer).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface IDashboardViewerView
    {
        void Update(ITilePluginContext context);
    }
}
