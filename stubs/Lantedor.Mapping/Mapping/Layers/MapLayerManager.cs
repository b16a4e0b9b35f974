// Stand-in for the host platform's map library (Lantedor.Mapping.Layers.MapLayerManager): the manager of a map's layers.
namespace Lantedor.Mapping.Layers
{
    public class MapLayerManager : LayerManager, Lantedor.Mapping.Interface.Layers.IMapLayerManager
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

        private readonly System.Collections.Generic.Dictionary<System.Guid, System.Collections.Generic.List<Lantedor.Platform.Interfaces.Maps.IMapObjectView>> m_objects = new System.Collections.Generic.Dictionary<System.Guid, System.Collections.Generic.List<Lantedor.Platform.Interfaces.Maps.IMapObjectView>>();
        private readonly System.Collections.Generic.HashSet<System.Guid> m_layersWithContent = new System.Collections.Generic.HashSet<System.Guid>();

        /// <summary>Raised when a layer is shown or hidden.</summary>
        public event System.EventHandler LayerIsDisplayedChanged;

        /// <summary>Adds the layer under its own id and name.</summary>
        public void AddLayer(Lantedor.Mapping.Interface.Layers.IMapLayer layer)
        {
            AddLayer(layer, layer.Id, layer.DisplayName);
        }

        /// <summary>The layer of that id as the map control draws it, or null.</summary>
        public new Lantedor.Mapping.Controls.MapVisualsLayer GetLayer(System.Guid layerId)
        {
            return base.GetLayer(layerId) as Lantedor.Mapping.Controls.MapVisualsLayer;
        }

        /// <summary>The layer of that id, else the fallback layer, else null.</summary>
        public Lantedor.Mapping.Controls.MapVisualsLayer TryGetLayer(System.Guid layerId, System.Guid fallbackLayerId)
        {
            return GetLayer(layerId) ?? GetLayer(fallbackLayerId);
        }

        Lantedor.Mapping.Interface.Layers.IMapLayer Lantedor.Mapping.Interface.Layers.IMapLayerManager.TryGetLayer(System.Guid layerId, System.Guid fallbackLayerId)
        {
            return base.GetLayer(layerId) ?? base.GetLayer(fallbackLayerId);
        }

        /// <summary>Places the view on the layer of that id.</summary>
        public void AddObject(Lantedor.Platform.Interfaces.Maps.IMapObjectView view, System.Guid layerId)
        {
            if (!m_objects.TryGetValue(layerId, out var views))
            {
                views = new System.Collections.Generic.List<Lantedor.Platform.Interfaces.Maps.IMapObjectView>();
                m_objects[layerId] = views;
            }
            if (!views.Contains(view))
            {
                views.Add(view);
            }
        }

        /// <summary>Takes the view off the layer of that id.</summary>
        public void RemoveObject(Lantedor.Platform.Interfaces.Maps.IMapObjectView view, System.Guid layerId)
        {
            if (m_objects.TryGetValue(layerId, out var views))
            {
                views.Remove(view);
            }
        }

        /// <summary>Shows the layer of that id: the change is told through <see cref="LayerIsDisplayedChanged"/> when the layer was not shown.</summary>
        public void ShowLayer(System.Guid layerId)
        {
            var layer = base.GetLayer(layerId);
            if (layer != null && layer.Visibility != Lantedor.Mapping.Interface.Layers.LayerVisibility.Visible)
            {
                LayerIsDisplayedChanged?.Invoke(this, System.EventArgs.Empty);
            }
        }

        /// <summary>Notes that the layer of that id holds content.</summary>
        public void IndicateHasContent(System.Guid layerId)
        {
            m_layersWithContent.Add(layerId);
        }
    }
}
