using System.Net;
using Lantedor.Network;
using Lantedor.Serialization;
using System.Xml;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.UnitDiscoveryConfig
{
    /// <summary>
    /// Class representing Panasonic discovery configuration
    /// </summary>
    [XmlRoot("PanasonicDiscoveryConfig")]
    public class PanasonicDiscoveryConfig
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public PanasonicDiscoveryConfig()
        {
            // When the object is read through XmlSerializer, elements absent from the XML keep
            // these defaults.
            IpScan = false;
            Port = 80;
            StartIP = IPAddress.Parse("0");
            StopIP = IPAddress.Parse("255.255.255.255");
            // Empty rather than null, so the credentials are written as empty elements instead of
            // being left out.
            UserName = string.Empty;
            Password = string.Empty;
            UseHttps = false;
        }

        /// <summary>
        /// Gets or sets IpScan but as an int for serialization purposes.
        /// </summary>
        [XmlElement("IpScan")]
        public int IpScanSerializable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [ip scan].
        /// </summary>
        [XmlIgnore]
        public bool IpScan
        {
            // Stored as an int so the XML carries 0 or 1. Any nonzero value, for example 2, reads
            // as true and is written back as 1 once set.
            get { return IpScanSerializable != 0; }
            set { IpScanSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// Gets or sets the port.
        /// </summary>
        [XmlElement("Port")]
        public int Port { get; set; }

        /// <summary>
        /// Gets or sets the start IP.
        /// </summary>
        [XmlElement("StartIP")]
        public uint StartIPSerializable { get; set; }

        /// <summary>
        /// Gets or sets the start IP.
        /// </summary>
        [XmlIgnore]
        public IPAddress StartIP
        {
            get { return IPAddressExtensions.ToIpAddress(StartIPSerializable); }
            // Only IPv4 fits in the uint. Any other address, such as IPv6, is stored as 0, the
            // same value as 0.0.0.0.
            set { StartIPSerializable = value.IsIPv4() ? (uint)value.ToLongValue() : 0; }
        }

        /// <summary>
        /// Gets or sets the stop IP.
        /// </summary>
        [XmlElement("StopIP")]
        public uint StopIPSerializable { get; set; }

        /// <summary>
        /// Gets or sets the stop IP.
        /// </summary>
        [XmlIgnore]
        public IPAddress StopIP
        {
            get { return IPAddressExtensions.ToIpAddress(StopIPSerializable); }
            // The same rule applies to the stop address, so a non-IPv4 stop value is also stored
            // as 0.
            set { StopIPSerializable = value.IsIPv4() ? (uint)value.ToLongValue() : 0; }
        }

        /// <summary>
        /// Gets or sets the username.
        /// </summary>
        [XmlElement("UserName")]
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        [XmlElement("Password")]
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets UseHttpsSerializable.
        /// </summary>
        [XmlElement("UseHttps")]
        public int UseHttpsSerializable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use https].
        /// </summary>
        [XmlIgnore]
        public bool UseHttps
        {
            // Same 0/1 mapping as IpScan, and UseHttps starts false.
            get { return UseHttpsSerializable != 0; }
            set { UseHttpsSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// Deserializes the specified XML.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <returns>The PanasonicDiscoveryConfig instance.</returns>
        public static new PanasonicDiscoveryConfig Deserialize(string xml)
        {
            return SerializationHelper.Deserialize<PanasonicDiscoveryConfig>(xml, null, null, null, true);
        }

        /// <summary>
        /// Serializes this instance.
        /// </summary>
        /// <returns>Serialized version of this instance.</returns>
        public string Serialize()
        {
            return SerializationHelper.SerializeToCompactXml(this, typeof(PanasonicDiscoveryConfig), true);
        }

        /// <summary>
        /// This is used to support a Firmware/Package compatibility problem.
        /// This property can support an indefinite number or XML nodes.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Compatibility { set; get; }
    }
}
