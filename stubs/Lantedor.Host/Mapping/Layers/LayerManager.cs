// Stand-in for the host platform's map library (Lantedor.Mapping.Layers.LayerManager): the layers of a map, by id, with their display names.
using System;
using System.Collections.Generic;
using System.Linq;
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

        private readonly Dictionary<Guid, int> m_indexes = new Dictionary<Guid, int>();

        /// <summary>The layers, in the order of their index (layers given no index keep the order they were added in, after the others).</summary>
        public IEnumerable<IMapLayer> Layers
        {
            get
            {
                var order = new List<Guid>(m_layers.Keys);
                return order
                    .Select((id, added) => new { id, added, index = m_indexes.TryGetValue(id, out var index) ? index : int.MaxValue })
                    .OrderBy(x => x.index).ThenBy(x => x.added)
                    .Select(x => m_layers[x.id].Key)
                    .ToList();
            }
        }

        /// <summary>The layer of that id, or null.</summary>
        public IMapLayer GetLayer(Guid layerId)
        {
            return m_layers.TryGetValue(layerId, out var entry) ? entry.Key : null;
        }

        /// <summary>Whether a layer has that id.</summary>
        public bool ContainsLayer(Guid layerId)
        {
            return m_layers.ContainsKey(layerId);
        }

        /// <summary>Gives the layer of that id its place among the layers.</summary>
        public void SetLayerIndex(Guid layerId, int index)
        {
            m_indexes[layerId] = index;
        }
    }
}
