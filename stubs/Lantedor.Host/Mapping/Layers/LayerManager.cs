// Stand-in for the host platform's map library (Lantedor.Mapping.Layers.LayerManager): the layers of a map, by id, with their display names.
using System;
using System.Collections.Generic;
using Lantedor.Mapping.Interface.Layers;

namespace Lantedor.Mapping.Layers
{
    public class LayerManager
    {
        private readonly Dictionary<Guid, KeyValuePair<IMapLayer, string>> m_layers = new Dictionary<Guid, KeyValuePair<IMapLayer, string>>();

        /// <summary>Adds the layer under the id, or replaces the layer that had it.</summary>
        public void AddLayer(IMapLayer layer, Guid id, string displayName)
        {
            m_layers[id] = new KeyValuePair<IMapLayer, string>(layer, displayName);
        }

        /// <summary>Removes the layer of that id; false when there was none.</summary>
        public bool RemoveLayer(Guid id)
        {
            return m_layers.Remove(id);
        }
    }
}
