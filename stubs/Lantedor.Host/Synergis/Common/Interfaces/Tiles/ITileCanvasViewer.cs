// Stand-in for the host platform's viewer shown over the whole tile canvas (not over one tile).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ITileCanvasViewer
    {
        /// <summary>The order among viewers (lower first, drawn below).</summary>
        int Priority { get; }

        ITileViewerView CreateView();
    }
}
