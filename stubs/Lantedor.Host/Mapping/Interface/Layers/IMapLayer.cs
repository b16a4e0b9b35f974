// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface.Layers): a layer of a map.
using System;

namespace Lantedor.Mapping.Interface.Layers
{
    public interface IMapLayer
    {
        Guid Id { get; }

        string DisplayName { get; }
    }
}
