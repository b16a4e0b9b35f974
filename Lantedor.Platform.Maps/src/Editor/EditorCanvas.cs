using System.Windows.Controls;
using Lantedor.Mapping.Layers;

namespace Lantedor.Platform.Maps.Editor
{
    /// <summary>
    /// The surface of the map editor on which the designer's tools and toolbar items work; it keeps
    /// the layers of the map being edited.
    /// </summary>
    public class EditorCanvas : Canvas
    {
        /// <summary>
        /// Gets the manager of the layers of the edited map.
        /// </summary>
        public MapLayerManager LayersManager { get; } = new MapLayerManager();
    }
}
