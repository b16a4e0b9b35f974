// Stand-in for the host platform's initial configuration of a system (stored as XML in the system configuration).
using System.IO;
using System.Xml.Serialization;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.SystemConfig
{
    [XmlRoot("InitialConfiguration")]
    public class InitialConfigurationXml
    {
        public bool IsAppliance { get; set; }

        public static InitialConfigurationXml Deserialize(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (InitialConfigurationXml)new XmlSerializer(typeof(InitialConfigurationXml)).Deserialize(reader);
            }
        }
    }
}
