// Stand-in for a user account of the Security Center Directory (see DirectoryData).
using System.Xml.Serialization;

namespace Lantedor.Sdk
{
    public class DirectoryUser
    {
        [XmlAttribute("name")] public string Name { get; set; }
        [XmlAttribute("password")] public string Password { get; set; }
    }
}
