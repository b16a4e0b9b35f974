// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface.Layers.IMapLayerManager): the layers of one map and the views placed on them.
using System;
using System.Collections.Generic;
using Lantedor.Platform.Interfaces.Maps;

namespace Lantedor.Mapping.Interface.Layers
{
    public interface IMapLayerManager
    {
        IEnumerable<IMapLayer> Layers { get; }

        void AddLayer(IMapLayer layer);

        /// <summary>The layer of that id, or null.</summary>
        IMapLayer GetLayer(Guid layerId);

        /// <summary>The layer of that id, else the fallback layer, else null.</summary>
        IMapLayer TryGetLayer(Guid layerId, Guid fallbackLayerId);

        void AddObject(IMapObjectView view, Guid layerId);

        void RemoveObject(IMapObjectView view, Guid layerId);

        /// <summary>Raised when a layer is shown or hidden.</summary>
        event EventHandler LayerIsDisplayedChanged;

        /// <summary>Shows the layer of that id.</summary>
        void ShowLayer(Guid layerId);
    }
}
