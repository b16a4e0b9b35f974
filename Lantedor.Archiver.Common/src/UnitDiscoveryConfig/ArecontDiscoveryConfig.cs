using System;
using System.Net;
using Lantedor.Network;
using Lantedor.Serialization;
using System.Xml;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.UnitDiscoveryConfig
{
    /// <summary>
    /// Class representing Arecont
    /// </summary>
    [XmlRoot("ArecontDiscoveryConfig")]
    public class ArecontDiscoveryConfig
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public ArecontDiscoveryConfig()
        {
            StartIP = IPAddress.Parse("0");
            StopIP = IPAddress.Parse("255.255.255.255");
            // Credentials start empty rather than null, so they are written as empty elements.
            Username = string.Empty;
            Password = string.Empty;
        }

        /// <summary>
        /// Serializable version of the start IP
        /// </summary>
        [XmlElement("StartIP")]
        public uint StartIPSerializable { get; set; }

        /// <summary>
        /// Start IP
        /// </summary>
        [XmlIgnore]
        public IPAddress StartIP
        {
            get { return IPAddressExtensions.ToIpAddress(StartIPSerializable); }
            // Only IPv4 fits in the uint. Any other address, such as an IPv6 one, is stored as 0,
            // the same value as 0.0.0.0.
            set { StartIPSerializable = value.IsIPv4() ? (uint)value.ToLongValue() : 0; }
        }

        /// <summary>
        /// Serializable version of the stop IP
        /// </summary>
        [XmlElement("StopIP")]
        public uint StopIPSerializable { get; set; }

        /// <summary>
        /// Stop IP
        /// </summary>
        [XmlIgnore]
        public IPAddress StopIP
        {
            get { return IPAddressExtensions.ToIpAddress(StopIPSerializable); }
            set { StopIPSerializable = value.IsIPv4() ? (uint)value.ToLongValue() : 0; }
        }

        /// <summary>
        /// Username
        /// </summary>
        [XmlElement("Username")]
        public string Username { get; set; }

        /// <summary>
        /// Password
        /// </summary>
        [XmlElement("Password")]
        public string Password { get; set; }

        /// <summary>
        /// Serializable version of UseHttps.
        /// </summary>
        [XmlElement("UseHttps")]
        public int UseHttpsSerializable { get; set; }

        /// <summary>
        /// Indicates if we should force Https connections
        /// </summary>
        [XmlIgnore]
        public bool UseHttps
        {
            // Stored as an int so the XML carries 0 or 1, and any nonzero value reads as true.
            // UseHttps is not set in the constructor, so it starts false.
            get { return UseHttpsSerializable != 0; }
            set { UseHttpsSerializable = value ? 1 : 0; }
        }
        
        /// <summary>
        /// Deserializes the specified XML.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <returns>The ArecontDiscoveryConfig instance.</returns>
        public static ArecontDiscoveryConfig Deserialize(string xml)
        {
            return SerializationHelper.Deserialize<ArecontDiscoveryConfig>(xml, null, null, null, true);
        }


        /// <summary>
        /// Serializes this instance.
        /// </summary>
        /// <returns>Serialized version of this instance.</returns>
        public string Serialize()
        {
            return SerializationHelper.SerializeToCompactXml(this, typeof(ArecontDiscoveryConfig), true);
        }

        /// <summary>
        /// This is used to support a Firmware/Package compatibility problem.
        /// This property can support an indefinite number or XML nodes.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Compatibility { set; get; }
    }
}
