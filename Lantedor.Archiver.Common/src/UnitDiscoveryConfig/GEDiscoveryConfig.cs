using Lantedor.Network;
using Lantedor.Serialization;
using System.Xml;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.UnitDiscoveryConfig
{
    /// <summary>
    /// Class representing GE discovery configuration.
    /// </summary>
    [XmlRoot("GEDiscoveryConfig")]
    public class GEDiscoveryConfig
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public GEDiscoveryConfig()
        {
            // Start and stop are equal, so the default range is the single port 8092.
            StartPort = 8092;
            StopPort = 8092;
            // The default rate is 1000 packets per second, the same as for ACTi discovery.
            PacketPerSecond = 1000;
            // This config holds a password but no username.
            Password = string.Empty;
        }

        /// <summary>
        /// Gets or sets the start port.
        /// </summary>
        /// <value>The port.</value>
        [XmlElement("StartPort")]
        public int StartPort { get; set; }

        /// <summary>
        /// Gets or sets the stop port.
        /// </summary>
        /// <value>The port.</value>
        [XmlElement("StopPort")]
        public int StopPort { get; set; }

        /// <summary>
        /// Gets or sets the packet per second (PPS) value.
        /// This number is the number of PPS send during GE discovery.
        /// </summary>
        [XmlElement("PacketPerSecond")]
        public int PacketPerSecond { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        [XmlElement("Password")]
        public string Password { get; set; }

        /// <summary>
        /// Deserializes the specified XML.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <returns>The GEDiscoveryConfig instance.</returns>
        public static new GEDiscoveryConfig Deserialize(string xml)
        {
            return SerializationHelper.Deserialize<GEDiscoveryConfig>(xml, null, null, null, true);
        }

        /// <summary>
        /// Serializes this instance.
        /// </summary>
        /// <returns>Serialized version of this instance.</returns>
        public string Serialize()
        {
            return SerializationHelper.SerializeToCompactXml(this, typeof(GEDiscoveryConfig), true);
        }

        /// <summary>
        /// This is used to support a Firmware/Package compatibility problem.
        /// This property can support an indefinite number or XML nodes.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Compatibility { set; get; }
    }
}
