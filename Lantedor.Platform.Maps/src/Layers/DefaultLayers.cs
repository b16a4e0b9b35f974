using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Maps.Layers
{
    /// <summary>
    /// Custom map layer that represents the default layer id and name.
    /// </summary>
    public sealed class DefaultLayerDescriptor : LayerDescriptor
    {
        /// <summary>
        /// Negative so the default layer sorts below the KML layers, which use a priority of -100.
        /// </summary>
        public const int ZIndex = -200;

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultLayerDescriptor"/> class.
        /// </summary>
        public DefaultLayerDescriptor() : base(DefaultMapLayers.DefaultId, TLanguage.GetString(12556), ZIndex)
        {
        }

        /// <summary>
        /// Creates the layer.
        /// </summary>
        /// <returns>A new map layer object.</returns>
        public override Lantedor.Mapping.Interface.Layers.IMapLayer CreateLayer()
        {
            // Always visible, whatever the user toggles, because it is the base layer of the map.
            return new Lantedor.Mapping.Controls.MapVisualsLayer
            {
                Id = Id,
                DisplayName = Name,
                Priority = Priority,
                VisibilityMode = Lantedor.Mapping.Interface.Layers.LayerVisibilityMode.Always,
            };
        }
    }

    /// <summary>
    /// Custom map layer that represents the marker layer id and name.
    /// </summary>
    public sealed class MarkerLayerDescriptor : LayerDescriptor
    {
        /// <summary>
        /// int.MaxValue gives markers the highest priority, so no other layer can sort above them.
        /// </summary>
        public const int ZIndex = int.MaxValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="MarkerLayerDescriptor"/> class.
        /// </summary>
        public MarkerLayerDescriptor()
            : base(DefaultMapLayers.MarkerId, "Markers", ZIndex)
        {
        }

        /// <summary>
        /// Creates the layer.
        /// </summary>
        /// <returns>A new map layer object.</returns>
        public override Lantedor.Mapping.Interface.Layers.IMapLayer CreateLayer()
        {
            // Built like the default layer and differs only in id, name and priority.
            return new Lantedor.Mapping.Controls.MapVisualsLayer
            {
                Id = Id,
                DisplayName = Name,
                Priority = Priority,
                VisibilityMode = Lantedor.Mapping.Interface.Layers.LayerVisibilityMode.Always,
            };
        }
    }
}
