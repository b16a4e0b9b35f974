// Stand-in for the host platform's configuration of a tile widget (serialized into the widget's specific configuration).
using System;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.Widget
{
    public class TileWidgetData
    {
        /// <summary>The entity the tile shows.</summary>
        public Guid SelectedEntity { get; set; }
    }
}
