using System.Collections.Generic;
using System.Linq;
using Lantedor.Mapping.Controls;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Platform.Interfaces.Maps;

namespace Lantedor.Platform.Maps.Extensions
{
    /// <summary>
    /// Extension helpers that add descriptor-built layers to a layer manager and look up existing
    /// layers by display name.
    /// </summary>
    internal static class MapLayerManagerExtensions
    {
		/// <summary>
		/// Determines whether the specified map layer manager contains a layer with the specified name.
		/// </summary>
		/// <param name="layerManager">The layer manager.</param>
		/// <param name="targetLayerName">The name of the layer to search for.</param>
		/// <returns><c>true</c> if the layer exists; otherwise, <c>false</c>.</returns>
		public static bool HasLayer(this IMapLayerManager layerManager, string targetLayerName)
		{
			Guard.ArgumentNotNull(targetLayerName, nameof(targetLayerName));
			// Matching is by exact, case-sensitive display name, so layers differing only in case
			// count as distinct.
			return layerManager.Layers.Any(layer => layer.DisplayName == targetLayerName);
		}

        /// <summary>
        /// Tries to add custom layers using the provided layer descriptors and map engine.
        /// </summary>
        /// <param name="layerManager">The layer manager.</param>
        /// <param name="engine">The map engine responsible for providing graphical abstractions.</param>
        /// <param name="newLayerDescriptors">The layer descriptors used to create the layers to be added.</param>
        /// <param name="isDisplayed">if set to <c>true</c> the layer will be displayed.</param>
        /// <returns><c>true</c> if at least one layer was added; otherwise, <c>false</c>.</returns>
        public static bool TryAddCustomLayers(this IMapLayerManager layerManager, IMapEngine engine, IList<ILayerDescriptor> newLayerDescriptors, bool isDisplayed = true)
        {
            // A null or empty descriptor list adds nothing and reports false, as does a list whose
            // names all exist already.
            if (newLayerDescriptors == null || !newLayerDescriptors.Any())
            {
                return false;
            }

            // Get all layers
            var newLayers = newLayerDescriptors
                .Where(descriptor => !layerManager.HasLayer(descriptor.Name))
                .Select(descriptor => descriptor.CreateLayer())
                .ToList();

            // Add all the layers
            foreach (var layer in newLayers)
            {
                // Each layer is initialized with the engine before it is handed to the manager.
                layer.Initialize(engine);
                layerManager.AddLayer(layer);

                // Only visual layers carry a display flag; other layer types keep their own
                // default.
                var visualLayer = layer as MapVisualsLayer;
                if (visualLayer != null)
                {
                    visualLayer.IsDisplayed = isDisplayed;
                }
            }

            // True when at least one descriptor produced a layer whose name was not already
            // present.
            return newLayers.Any();
        }

        /// <summary>
        /// Adds a plain visual (a drawn shape) to the layer of that id; only a layer holding visuals
        /// takes it, so an unknown layer or another kind of layer leaves the visual off the map.
        /// </summary>
        /// <param name="layerManager">The layer manager.</param>
        /// <param name="visual">The visual to add.</param>
        /// <param name="layerId">The id of the layer.</param>
        public static void AddObject(this IMapLayerManager layerManager, System.Windows.Media.Visual visual, System.Guid layerId)
        {
            if (layerManager.GetLayer(layerId) is MapVisualsLayer layer)
            {
                layer.AddVisual(visual);
            }
        }
    }
}
