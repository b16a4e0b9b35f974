// Stand-in for the host platform's saved map polygon, with its holes (Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem.XmlMapPolygonConfiguration).
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem
{
    public class XmlMapPolygonConfiguration
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public double? OutlineWidth { get; set; }

        public int? OutlineColor { get; set; }

        public int? FillColor { get; set; }

        public List<XmlMapPoint> MapPoints { get; set; } = new List<XmlMapPoint>();

        public List<List<XmlMapPoint>> InnerMapPoints { get; set; } = new List<List<XmlMapPoint>>();
    }
}
