// Stand-in for the host platform's advanced settings of a video unit extension: a list of named values, each numeric
// or text, stored as XML (<XmlAdvancedSettings><Setting Name="…" Value="…" IsNumeric="true"/>…).
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Lantedor.VideoSurveillance.BusinessObjects
{
    [XmlRoot("XmlAdvancedSettings")]
    public class XmlAdvancedSettings : List<XmlAdvancedSettings.Setting>
    {
        public class Setting
        {
            [XmlAttribute] public string Name { get; set; }
            [XmlAttribute] public string Value { get; set; }
            [XmlAttribute] public bool IsNumeric { get; set; }
        }

        /// <summary>The settings of <paramref name="xml"/>; none when it is empty or unreadable.</summary>
        public static XmlAdvancedSettings Deserialize(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return new XmlAdvancedSettings();
            try
            {
                using (var reader = new StringReader(xml))
                    return (XmlAdvancedSettings)new XmlSerializer(typeof(XmlAdvancedSettings)).Deserialize(reader) ?? new XmlAdvancedSettings();
            }
            catch (System.InvalidOperationException)
            {
                return new XmlAdvancedSettings();
            }
        }

        public string Serialize() => Lantedor.Serialization.SerializationHelper.SerializeToCompactXml(this, typeof(XmlAdvancedSettings));
    }
}
