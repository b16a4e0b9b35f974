// Stand-in for the host platform's contract of an object that keeps the XML it does not know (for older and newer versions).
using System.Xml;

namespace Lantedor.Serialization
{
    public interface ICompatibilityXmlSerializable
    {
        XmlElement[] CompatibilityElements { get; set; }

        XmlAttribute[] CompatibilityAttributes { get; set; }
    }
}
