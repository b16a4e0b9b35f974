// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface.Layers): the layers of one map.
using System.Collections.Generic;

namespace Lantedor.Mapping.Interface.Layers
{
    public interface IMapLayerManager
    {
        IEnumerable<IMapLayer> Layers { get; }

        void AddLayer(IMapLayer layer);
    }
}
