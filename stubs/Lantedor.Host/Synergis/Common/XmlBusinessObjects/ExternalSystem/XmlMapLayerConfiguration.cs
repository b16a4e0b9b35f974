// Stand-in for the host platform's saved map layer (KML or drawn), with its symbols, lines and polygons (Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem.XmlMapLayerConfiguration).
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem
{
    public class XmlMapLayerConfiguration
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public bool IsActive { get; set; }

        public XmlMapIcon IconUri { get; set; }

        public Guid FileCacheId { get; set; }

        public bool IsRefreshable { get; set; }

        public int RefreshInterval { get; set; }

        public string Url { get; set; }

        public Guid FolderId { get; set; }

        public List<XmlMapSymbolConfiguration> MapSymbols { get; set; } = new List<XmlMapSymbolConfiguration>();

        public List<XmlMapLineConfiguration> MapLines { get; set; } = new List<XmlMapLineConfiguration>();

        public List<XmlMapPolygonConfiguration> MapPolygons { get; set; } = new List<XmlMapPolygonConfiguration>();
    }
}
