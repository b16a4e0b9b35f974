/*
 * XML-serializable settings for VCS unit discovery: a port range, credentials, multicast and
 * IP-scan switches, a packet rate and an IPv4 address range. Switches are stored as 0/1 integers
 * and addresses as unsigned 32-bit numbers. Each has an [XmlIgnore] wrapper property that converts
 * on every get and set. Deserialize and Serialize both go through the shared serialization helper,
 * and unknown elements are kept so they survive a round trip.
 */
using System;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Serialization;
using Lantedor.Configuration.Settings.Sections;
using Lantedor.Diagnostics.Logging;
using Lantedor.Network;
using Lantedor.Serialization;
using Lantedor.Video;

namespace Lantedor.Archiver.Common.UnitDiscoveryConfig 
{
    [XmlRoot("VCSDiscoveryConfig")]
    public class VCSDiscoveryConfig 
    {
        public VCSDiscoveryConfig()
        {
            // Defaults are ports 1000 to 2000, user "service", an empty password, 1000 packets per
            // second, both switches off, and the widest IPv4 range.
            StartPort = 1000;
            StopPort = 2000;
            Username = "service";
            Password = String.Empty;
            MulticastDiscovery = false;
            PacketPerSecond = 1000;
            IpScan = false;
            StartIP = IPAddress.Parse("0");
            StopIP = IPAddress.Parse("255.255.255.255");
        }

        [XmlElement("StartPort")]
        public Int32 StartPort { get; set; }
        [XmlElement("StopPort")]
        public Int32 StopPort { get; set; }
        [XmlElement("Username")]
        public String Username { get; set; }
        [XmlElement("Password")]
        public String Password { get; set; }

        /// <summary>
        /// Stored as 0 or 1; any nonzero value read from XML counts as true.
        /// </summary>
        [XmlElement("MulticastDiscovery")]
        public Int32 MulticastDiscoverySerializable { get; set; }

        [XmlIgnore]
        public Boolean MulticastDiscovery
        {
            get { return MulticastDiscoverySerializable != 0; }
            set { MulticastDiscoverySerializable = value ? 1 : 0; }
        }

        [XmlElement("PacketPerSecond")]
        public Int32 PacketPerSecond { get; set; }

        [XmlElement("IpScan")]
        public Int32 IpScanSerializable { get; set; }

        [XmlIgnore]
        public Boolean IpScan
        {
            get { return IpScanSerializable != 0; }
            set { IpScanSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// The address is kept as a 32-bit number; the getter widens it to Int64 before converting
        /// it back to an IPAddress.
        /// </summary>
        [XmlElement("StartIP")]
        public UInt32 StartIPSerializable { get; set; }

        [XmlIgnore]
        public IPAddress StartIP
        {
            get { return ((Int64) StartIPSerializable).ToIpAddress(); }
            // An address that is not IPv4 is stored as 0 instead of raising an error.
            set { StartIPSerializable = IPAddressExtensions.IsIPv4(value) ? (UInt32)value.ToLongValue() : 0; }
        }

        [XmlElement("StopIP")]
        public UInt32 StopIPSerializable { get; set; }

        [XmlIgnore]
        public IPAddress StopIP
        {
            get { return ((Int64) StopIPSerializable).ToIpAddress(); }
            // Uses the same conversion as StartIP, so a non-IPv4 stop address is also stored as 0.
            set { StopIPSerializable = IPAddressExtensions.IsIPv4(value) ? (UInt32)value.ToLongValue() : 0; }
        }

        /// <summary>
        /// Deserialized a VCSDiscoveryConfig from its XML representation.
        /// </summary>
        public static VCSDiscoveryConfig Deserialize(String xml) 
        {
            return SerializationHelper.Deserialize<VCSDiscoveryConfig>(xml);
        }

        /// <summary>
        /// Serializes a VCSDiscoveryConfig to its XML representation.
        /// </summary>
        public string Serialize() 
        {
            return SerializationHelper.SerializeToCompactXml(this, typeof(VCSDiscoveryConfig));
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
