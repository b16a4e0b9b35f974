// Stand-in for the host platform's Lantedor.Serialization.ICompatibilityXmlSerializable (an XML object that keeps the elements and attributes it does not know, for newer versions).
using System.Xml;

namespace Lantedor.Serialization
{
    public interface ICompatibilityXmlSerializable
    {
        XmlElement[] CompatibilityElements { get; set; }

        XmlAttribute[] CompatibilityAttributes { get; set; }
    }
}
