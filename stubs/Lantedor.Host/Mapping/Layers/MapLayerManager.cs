// Stand-in for the host platform's map library (Lantedor.Mapping.Layers.MapLayerManager): the manager of a map's layers.
namespace Lantedor.Mapping.Layers
{
    public class MapLayerManager : LayerManager
    {
        /// <summary>The area of the map shown, as last given to the layers.</summary>
        public Lantedor.Mapping.Interface.LatLngRectangle ViewArea { get; private set; }

        /// <summary>Tells the layers which area of the map is shown.</summary>
        public void SetViewArea(Lantedor.Mapping.Interface.LatLngRectangle viewArea)
        {
            ViewArea = viewArea;
        }

        private readonly System.Collections.Generic.Dictionary<System.Guid, DropPinLayer> m_layers = new System.Collections.Generic.Dictionary<System.Guid, DropPinLayer>();

        /// <summary>Adds the layer under that id and name (a layer of the same id is replaced).</summary>
        public void AddLayer(DropPinLayer layer, System.Guid id, string displayName)
        {
            layer.DisplayName = displayName;
            m_layers[id] = layer;
        }
    }
}
