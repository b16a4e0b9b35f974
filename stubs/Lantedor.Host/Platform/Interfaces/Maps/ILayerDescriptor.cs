// Stand-in for the host platform's description of a map layer to create (Lantedor.Platform.Interfaces.Maps.ILayerDescriptor).
using System;
using Lantedor.Mapping.Interface.Layers;

namespace Lantedor.Platform.Interfaces.Maps
{
    public interface ILayerDescriptor
    {
        Guid Id { get; }

        string Name { get; }

        IMapLayer CreateLayer();
    }
}
