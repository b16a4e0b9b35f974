// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface.Layers): an item of the tree of map
// layers showing one Esri layer of a configurer (values held only).
using System;
using System.Collections.Generic;

namespace Lantedor.Mapping.Interface.Layers
{
    public class EsriLayerMapTreeItem : IMapTreeItem
    {
        public EsriLayerMapTreeItem(Guid configurerId, IMapTreeItem parent, IMapTreeView mapTreeView)
        {
            ConfigurerId = configurerId;
            Parent = parent;
            MapTreeView = mapTreeView;
        }

        public Guid ConfigurerId { get; }

        public IMapTreeItem Parent { get; }

        public IMapTreeView MapTreeView { get; }

        public string Id { get; set; }

        public string Title { get; set; }

        public string Path { get; set; }

        public MapTreeItemType Type { get; set; }

        public bool IsChecked { get; set; }

        public double MinScale { get; set; }

        public double MaxScale { get; set; }

        public double Opacity { get; set; }

        public TimeSpan RefreshRate { get; set; }

        public int Priority { get; set; }

        public List<VisibleLayer> VisibleLayers { get; set; }
    }
}
