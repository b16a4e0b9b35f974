// Stand-in for the host platform's updates configuration of a system (stored as XML in the system configuration).
using System.IO;
using System.Xml.Serialization;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.SystemConfig
{
    [XmlRoot("UpdatesConfiguration")]
    public class UpdatesConfigurationXml
    {
        public MaintenanceConfigurationXml Maintenance { get; set; }

        public static UpdatesConfigurationXml Deserialize(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (UpdatesConfigurationXml)new XmlSerializer(typeof(UpdatesConfigurationXml)).Deserialize(reader);
            }
        }
    }
}
