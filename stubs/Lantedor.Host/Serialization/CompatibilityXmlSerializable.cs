// Stand-in for the host platform's base of XML payloads that keep the elements and attributes they do not know (Lantedor.Serialization.CompatibilityXmlSerializable).
using System.Xml;
using System.Xml.Serialization;

namespace Lantedor.Serialization
{
    public abstract class CompatibilityXmlSerializable : ICompatibilityXmlSerializable
    {
        [XmlAnyElement]
        public XmlElement[] CompatibilityElements { get; set; }

        [XmlAnyAttribute]
        public XmlAttribute[] CompatibilityAttributes { get; set; }
    }
}
