// Stand-in for the host platform's saved map line (Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem.XmlMapLineConfiguration).
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem
{
    public class XmlMapLineConfiguration
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public double? Width { get; set; }

        public int? Color { get; set; }

        public List<XmlMapPoint> MapPoints { get; set; } = new List<XmlMapPoint>();
    }
}
