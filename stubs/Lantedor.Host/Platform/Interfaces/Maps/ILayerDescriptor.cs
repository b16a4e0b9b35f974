// Stand-in for the host platform's description of a map layer a plug-in adds
// (Lantedor.Platform.Interfaces.Maps.ILayerDescriptor): its id, name and priority, and the layer it makes.
using System;
using Lantedor.Mapping.Interface.Layers;

namespace Lantedor.Platform.Interfaces.Maps
{
    public interface ILayerDescriptor
    {
        Guid Id { get; }

        string Name { get; }

        int Priority { get; }

        IMapLayer CreateLayer();
    }
}
