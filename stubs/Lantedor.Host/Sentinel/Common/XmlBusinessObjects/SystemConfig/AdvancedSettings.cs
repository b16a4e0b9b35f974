// Stand-in for the host platform's advanced security settings of a system (a list of named settings, stored as XML).
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.SystemConfig
{
    [XmlRoot("AdvancedSettings")]
    public class AdvancedSettings
    {
        [XmlElement("Setting")]
        public List<AdvancedSetting> Settings { get; } = new List<AdvancedSetting>();

        public static AdvancedSettings Deserialize(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (AdvancedSettings)new XmlSerializer(typeof(AdvancedSettings)).Deserialize(reader);
            }
        }

        /// <summary>The settings as the XML Deserialize reads.</summary>
        public string Serialize()
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(AdvancedSettings)).Serialize(writer, this);
                return writer.ToString();
            }
        }
    }
}
