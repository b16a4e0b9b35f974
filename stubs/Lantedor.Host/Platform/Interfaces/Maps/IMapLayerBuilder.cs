// Stand-in for the host platform's map layer builder component (Lantedor.Platform.Interfaces.Maps.IMapLayerBuilder): it creates the layers of the maps it supports.
using System;
using System.Collections.Generic;

namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapLayerBuilder
    {
        Guid UniqueId { get; }

        /// <summary>Builders run in ascending priority.</summary>
        int Priority { get; }

        /// <summary>Whether the builder has layers for that map.</summary>
        bool IsSupported(IMapContext mapContext);

        /// <summary>The layers of that map.</summary>
        IList<Lantedor.Mapping.Interface.Layers.IMapLayer> CreateLayers(IMapContext mapContext);
    }
}
