using Lantedor.Network;
using Lantedor.Serialization;
using System;
using System.ComponentModel;
using System.Net;
using System.Xml;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.UnitDiscoveryConfig
{
    /// <summary>
    /// Class representing the discovery configuration for a hosted driver and
    /// the UI parameters of the wizard (through the DynamicUIXml property).
    /// </summary>
    [XmlRoot("GenericPlusDiscoveryConfig")]
    public class GenericPlusDiscoveryConfig
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public GenericPlusDiscoveryConfig()
        {
            // UseSsl and UseIpScan are not set here and start false. Unlike the int-backed flags
            // in the other discovery configs, they go to the XML as true or false.
            DriverGuid = Guid.Empty;
            HostedDriverGuid = Guid.Empty;
            DiscoveryGuid = Guid.Empty;
            DynamicUIXml = string.Empty;
            UnitDriverName = string.Empty;
            Username = string.Empty;
            EncryptedPassword = string.Empty;
            ServiceUri = string.Empty;
            // Empty text fails to parse, so StartIpAddress and StopIpAddress read as IPAddress.Any
            // until they are set.
            StartIpAddressSerializable = string.Empty;
            StopIpAddressSerializable = string.Empty;
            // HttpPort is a ushort, so it can only hold 0 to 65535. A larger value in the XML
            // fails the read.
            HttpPort = 80;
        }

        /// <summary>
        /// Each GUID has one backing field, shared by the Guid property and the string property
        /// used for XML.
        /// </summary>
        private Guid m_driverGuid;

        /// <summary>
        /// Gets or sets the driver GUID.
        /// </summary>
        [XmlIgnore]
        public Guid DriverGuid
        {
            get { return m_driverGuid; }
            set { m_driverGuid = value; }
        }

        /// <summary>
        /// Gets or sets the driver GUID.
        /// </summary>
        [XmlElement("DriverGuid")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string DriverGuidSerialize
        {
            // "B" writes braces around the hyphenated form, 38 characters in all. Guid.Empty is
            // therefore written out too, not left out.
            get { return m_driverGuid.ToString("B"); }
            // Throws on null or on text that is not a GUID. An empty or malformed element
            // therefore fails the read of the whole object rather than giving Guid.Empty.
            set { m_driverGuid = new Guid(value); }
        }

        private Guid m_hostedDriverGuid;

        /// <summary>
        /// Gets or sets the hosted driver GUID.
        /// </summary>
        [XmlIgnore]
        public Guid HostedDriverGuid
        {
            get { return m_hostedDriverGuid; }
            set { m_hostedDriverGuid = value; }
        }

        /// <summary>
        /// Gets or sets the hosted driver GUID.
        /// </summary>
        [XmlElement("HostedDriverGuid")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string HostedDriverGuidSerialize
        {
            get { return m_hostedDriverGuid.ToString("B"); }
            set { m_hostedDriverGuid = new Guid(value); }
        }

        private Guid m_discoveryGuid;

        /// <summary>
        /// Gets or sets the discovery GUID.
        /// </summary>
        [XmlIgnore]
        public Guid DiscoveryGuid
        {
            get { return m_discoveryGuid; }
            set { m_discoveryGuid = value; }
        }

        /// <summary>
        /// Gets or sets the discovery GUID.
        /// </summary>
        [XmlElement("DiscoveryGuid")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string DiscoveryGuidSerialize
        {
            get { return m_discoveryGuid.ToString("B"); }
            set { m_discoveryGuid = new Guid(value); }
        }

        /// <summary>
        /// Gets or sets the dynamic UI XML.
        /// </summary>
        [XmlElement("DynamicUIXml")]
        public string DynamicUIXml { get; set; }

        /// <summary>
        /// Gets or sets the name of the unit driver.
        /// </summary>
        [XmlElement("UnitDriverName")]
        public string UnitDriverName { get; set; }

        /// <summary>
        /// Gets or sets the username.
        /// </summary>
        [XmlElement("Username")]
        public string Username { get; set; }

        /// <summary>
        /// Gets or sets the encrypted password.
        /// </summary>
        [XmlElement("EncryptedPassword")]
        public string EncryptedPassword { get; set; }

        /// <summary>
        /// Gets or sets the service URI.
        /// </summary>
        [XmlElement("ServiceUri")]
        public string ServiceUri { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use SSL.
        /// </summary>
        /// <value><c>true</c> if [use SSL]; otherwise, <c>false</c>.</value>
        [XmlElement("UseSsl")]
        public bool UseSsl { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use IP scan.
        /// </summary>
        /// <value><c>true</c> if [use IP scan]; otherwise, <c>false</c>.</value>
        [XmlElement("UseIpScan")]
        public bool UseIpScan { get; set; }

        /// <summary>
        /// Gets or sets the start IP address for the serialization.
        /// </summary>
        [XmlElement("StartIpAddress")]
        public string StartIpAddressSerializable { get; set; }

        /// <summary>
        /// Gets or sets the start IP address for the discovery scan.
        /// </summary>
        [XmlIgnore]
        public IPAddress StartIpAddress
        {
            get
            {
                IPAddress ip;
                // Empty, null or malformed text yields IPAddress.Any rather than null or an
                // exception. IPv6 text is accepted too, unlike in the uint-based configs.
                return IPAddress.TryParse(StartIpAddressSerializable, out ip) ? ip : IPAddress.Any;
            }
            // The address is kept as text, so an IPv6 value survives. A null value throws here.
            set { StartIpAddressSerializable = value.ToString(); }
        }

        /// <summary>
        /// Gets or sets the stop IP address for the serialization.
        /// </summary>
        [XmlElement("StopIpAddress")]
        public string StopIpAddressSerializable { get; set; }

        /// <summary>
        /// Gets or sets the stop IP address for the discovery scan.
        /// </summary>
        [XmlIgnore]
        public IPAddress StopIpAddress
        {
            get
            {
                IPAddress ip;
                return IPAddress.TryParse(StopIpAddressSerializable, out ip) ? ip : IPAddress.Any;
            }
            set { StopIpAddressSerializable = value.ToString(); }
        }

        /// <summary>
        /// Gets or sets the HTTP port.
        /// </summary>
        [XmlElement("HttpPort")]
        public ushort HttpPort { get; set; }

        /// <summary>
        /// Deserializes the specified XML.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <returns>The GenericPlusDiscoveryConfig instance.</returns>
        public static new GenericPlusDiscoveryConfig Deserialize(string xml)
        {
            return SerializationHelper.Deserialize<GenericPlusDiscoveryConfig>(xml, null, null, null, true);
        }

        /// <summary>
        /// Serializes this instance.
        /// </summary>
        /// <returns>Serialized version of this instance.</returns>
        public string Serialize()
        {
            return SerializationHelper.SerializeToCompactXml(this, typeof(GenericPlusDiscoveryConfig), true);
        }
        /// <summary>
        /// This is used to support a Firmware/Package compatibility problem.
        /// This property can support an indefinite number or XML nodes.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Compatibility { set; get; }
    }
}
