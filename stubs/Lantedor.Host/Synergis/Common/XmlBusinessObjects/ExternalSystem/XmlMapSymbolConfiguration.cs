// Stand-in for the host platform's saved map layer configuration (Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem): a symbol (placemark point) of a KML layer.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem
{
    public class XmlMapSymbolConfiguration
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public XmlMapIcon IconUri { get; set; }

        public XmlMapIcon HighlightIconUri { get; set; }

        public XmlMapPoint MapPoint { get; set; }
    }
}
