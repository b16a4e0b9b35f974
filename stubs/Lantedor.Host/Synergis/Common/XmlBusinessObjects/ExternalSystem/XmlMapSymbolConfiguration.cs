// Stand-in for the host platform's saved map symbol (Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem.XmlMapSymbolConfiguration).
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
