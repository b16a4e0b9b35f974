using System;
using System.Net;
using System.Xml;
using System.Xml.Serialization;
using Lantedor.Network;
using Lantedor.Serialization;

namespace Lantedor.Archiver.Common.UnitDiscoveryConfig 
{
    [XmlRoot("VivotekDiscoveryConfig")]
    public class VivotekDiscoveryConfig 
    {

        public VivotekDiscoveryConfig()
        {
            Port = 80;
            StartIP = IPAddress.Parse("0");
            StopIP = IPAddress.Parse("255.255.255.255");
            UserName = String.Empty;
            Password = String.Empty;
        }

        [XmlElement("Port")]
        public Int32 Port { get; set; }

        [XmlElement("StartIP")]
        public UInt32 StartIPSerializable { get; set; }

        [XmlIgnore]
        public IPAddress StartIP
        {
            get { return ((Int64) StartIPSerializable).ToIpAddress(); }
            // Non-IPv4 values are stored as 0, so an IPv6 address reads back as 0.0.0.0.
            set { StartIPSerializable = IPAddressExtensions.IsIPv4(value) ? (UInt32)value.ToLongValue() : 0; }
        }

        [XmlElement("StopIP")]
        public UInt32 StopIPSerializable { get; set; }

        [XmlIgnore]
        public IPAddress StopIP
        {
            get { return ((Int64) StopIPSerializable).ToIpAddress(); }
            set { StopIPSerializable = IPAddressExtensions.IsIPv4(value) ? (UInt32)value.ToLongValue() : 0; }
        }

        [XmlElement("UserName")]
        public String UserName { get; set; }

        [XmlElement("Password")]
        public String Password  { get; set; }

        /// <summary>
        /// Deserialized a VivotekDiscoveryConfig from its XML representation.
        /// </summary>
        public static VivotekDiscoveryConfig Deserialize(String xml) 
        {
            return SerializationHelper.Deserialize<VivotekDiscoveryConfig>(xml);
        }

        /// <summary>
        /// Serializes a VivotekDiscoveryConfig to its XML representation.
        /// </summary>
        public string Serialize() 
        {
            return SerializationHelper.SerializeToCompactXml(this, typeof(VivotekDiscoveryConfig));
        }

        /// <summary>
        /// Contains extra XML elements
        /// LIMITATION: only the elements will be merged.
        /// The root node will always be that of the object serialized.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Compatibility { get; set; }
   }
}
