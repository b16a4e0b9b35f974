using Lantedor.Serialization;
using System.Xml;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.UnitDiscoveryConfig
{
    /// <summary>
    /// Download configuration for ArchiverDiscovery
    /// </summary>
    [XmlRoot("ArchiverDiscoveryConfig")]
    public class ArchiverDiscoveryConfig
    {
        /// <summary>
        /// Deserializes the specified XML.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <returns>The ArchiverDiscoveryConfig instance</returns>
        public static ArchiverDiscoveryConfig Deserialize(string xml)
        {
            // The class has no named settings. Every child element of the root is kept in
            // Compatibility and written back out by Serialize.
            return SerializationHelper.Deserialize<ArchiverDiscoveryConfig>(xml, null, null, null, true);
        }

        /// <summary>
        /// Serialize this instance
        /// </summary>
        /// <returns>Xml settingd</returns>
        public string Serialize()
        {
            return SerializationHelper.SerializeToCompactXml(this, typeof(ArchiverDiscoveryConfig), true);
        }

        /// <summary>
        /// This is used to support a Firmware/Package compatibility problem.
        /// This property can support an indefinite number or XML nodes.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Compatibility { set; get; }
    }
}
