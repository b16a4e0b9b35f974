// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface.Layers): a layer of a map.
using System;

namespace Lantedor.Mapping.Interface.Layers
{
    public interface IMapLayer
    {
        Guid Id { get; }

        string DisplayName { get; }

        /// <summary>Where the layer stands among the map's layers.</summary>
        int Priority { get; }

        /// <summary>Hands the layer the engine that draws the map.</summary>
        void Initialize(Lantedor.Mapping.Interface.IMapEngine mapEngine);

        /// <summary>Whether the layer is currently shown.</summary>
        LayerVisibility Visibility { get; }

        /// <summary>Whether the layer may be shown.</summary>
        bool IsDisplayable { get; }

        /// <summary>Whether the layer is drawn when the map is printed.</summary>
        bool IsPrintable { get; }

        /// <summary>The title of the layer shown to the user.</summary>
        string Title { get; }

        /// <summary>How the layer's visibility is decided.</summary>
        LayerVisibilityMode VisibilityMode { get; }

        /// <summary>Takes the context of the map the layer is shown on.</summary>
        void Update(Lantedor.Platform.Interfaces.Maps.IMapContext mapContext);
    }
}
