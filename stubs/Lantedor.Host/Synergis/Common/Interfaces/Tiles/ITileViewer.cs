// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.ITileViewer (viewer component shown in a tile).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ITileViewer : ITilePlugin
    {
        /// <summary>The kind of component (the tile view builders' id).</summary>
        System.Guid Type { get; }

        string Name { get; }

        /// <summary>The order among viewers (lower first).</summary>
        int Priority { get; }

        /// <summary>Whether the viewer shows something for that tile.</summary>
        bool IsSupported(ITilePluginContext context);

        ITileViewerView CreateView();

        void Dispose();
    }
}
