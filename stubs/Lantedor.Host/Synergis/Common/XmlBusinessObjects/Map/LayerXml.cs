// Stand-in for the host platform's saved map layer state (Lantedor.Synergis.Common.XmlBusinessObjects.Map.LayerXml):
// a layer's id, title, whether it is shown and its opacity.
using System;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.Map
{
    public class LayerXml
    {
        public Guid Id { get; set; }

        public string Title { get; set; }

        public bool IsDisplayed { get; set; }

        public double Opacity { get; set; } = 1.0;
    }
}
