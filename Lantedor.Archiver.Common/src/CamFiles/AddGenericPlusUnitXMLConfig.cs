/*
 * Maps a driver description XML document with root AddGenericPlusUnitXMLConfig onto objects
 * through XmlSerializer. It covers driver identity, connection and authentication settings, and a
 * ModelList of Model entries whose options are XML attributes. XmlSerializer builds each object
 * with its parameterless constructor and then assigns only the values found in the XML, so the
 * constructor values act as defaults for absent elements and attributes. Unrecognized elements at
 * both levels are kept in the Compatibility arrays rather than dropped.
 */
namespace Lantedor.Archiver.Common.CamFiles
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Serialization;

    [XmlRoot("AddGenericPlusUnitXMLConfig")]
    public class AddGenericPlusUnitXMLConfig
    {
        /// <summary>
        /// One product entry. Every setting is an attribute of a Model element, and the bool
        /// attributes are read and written as true or false.
        /// </summary>
        public class Model
        {
            /// <summary>
            /// Manufacturer is left null here, so a Model built in code without it gets no
            /// Manufacturer attribute when serialized.
            /// </summary>
            public Model()
            {
                SupportsHttps = false;
                EnableCommandPort = true;
                EnableDiscoveryPort = false;
                EnableIpAddress = true;
                EnableHostName = true;
                EnablePassword = true;
                EnableUsername = true;
                IpRangeEnabled = true;
                IPv6Enabled = false;
                PortRangeEnabled = false;
                EnableUnitName = false;
                EnablePath = false;
                EnableStreamUri = false;
                StreamUriScheme = string.Empty;
                IsPreferredProduct = false;
                SupportedCodecs = string.Empty;
                SupportsIPv6 = false;
                Name = string.Empty;
                Description = string.Empty;
            }

            [XmlAttribute("Manufacturer")]
            public string Manufacturer { get; set; }

            [XmlAttribute("Name")]
            public string Name { get; set; }

            [XmlAttribute("Description")]
            public string Description { get; set; }

            [XmlAttribute("SupportsHttps")]
            public bool SupportsHttps { get; set; }

            [XmlAttribute("EnableCommandPort")]
            public bool EnableCommandPort { get; set; }

            [XmlAttribute("EnableDiscoveryPort")]
            public bool EnableDiscoveryPort { get; set; }

            [XmlAttribute("EnableIpAddress")]
            public bool EnableIpAddress { get; set; }

            [XmlAttribute("EnableHostName")]
            public bool EnableHostName { get; set; }

            [XmlAttribute("EnablePassword")]
            public bool EnablePassword { get; set; }

            [XmlAttribute("EnableUsername")]
            public bool EnableUsername { get; set; }

            [XmlAttribute("IpRangeEnabled")]
            public bool IpRangeEnabled { get; set; }

            [XmlAttribute("IPv6Enabled")]
            public bool IPv6Enabled { get; set; }

            [XmlAttribute("PortRangeEnabled")]
            public bool PortRangeEnabled { get; set; }

            [XmlAttribute("EnableUnitName")]
            public bool EnableUnitName { get; set; }

            [XmlAttribute("EnablePath")]
            public bool EnablePath { get; set; }

            [XmlAttribute("EnableStreamUri")]
            public bool EnableStreamUri { get; set; }

            [XmlAttribute("StreamUriScheme")]
            public string StreamUriScheme { get; set; }

            [XmlAttribute("SupportsIPv6")]
            public bool SupportsIPv6 { get; set; }

            [XmlAttribute("IsPreferredProduct")]
            public bool IsPreferredProduct { get; set; }

            [XmlAttribute("SupportedCodecs")]
            public string SupportedCodecs { get; set; }

            /// <summary>
            /// With XmlAnyElement and no name, XmlSerializer puts each child element that no other
            /// member maps into this array and writes it back out on serialization. Every other
            /// Model member is an attribute, so all child elements of a Model land here.
            /// </summary>
            [XmlAnyElement]
            public XmlElement[] Compatibility { get; set; }
        }

        /// <summary>
        /// Models starts as an empty list, so callers can add to it without a null check.
        /// DriverName, DriverDescription, DiscoveryName and the Guid members are not set and keep
        /// their type defaults.
        /// </summary>
        public AddGenericPlusUnitXMLConfig()
        {
            Models = new List<Model>();
            SupportsAuthentication = true;
            IsDiscoverable = false;
            RequiresLicenseNumber = false;
            SupportsManualAdd = true;
            FromCommandPort = 80;
            CommandPortName = "HttpPort";
        }

        [XmlElement("DriverName")]
        public string DriverName { get; set; }

        [XmlElement("DriverIdGuid")]
        public Guid DriverIdGuid { get; set; }

        [XmlElement("DriverInfoGuid")]
        public Guid DriverInfoGuid { get; set; }

        [XmlElement("DriverDescription")]
        public string DriverDescription { get; set; }

        [XmlArray("ModelList")]
        [XmlArrayItem("Model")]
        public List<Model> Models { get; set; }

        [XmlElement("SupportsAuthentication")]
        public bool SupportsAuthentication { get; set; }

        [XmlElement("Discoverable")]
        public bool IsDiscoverable { get; set; }

        [XmlElement("CommandPortName")]
        public string CommandPortName { get; set; }

        [XmlElement("FromCommandPort")]
        public int FromCommandPort { get; set; }

        [XmlElement("RequiresLicenseNumber")]
        public bool RequiresLicenseNumber { get; set; }

        /// <summary>
        /// Exposed as bool but stored through SupportsManualAddSerializable, so the XML holds 0 or
        /// 1 instead of true or false, and any nonzero number reads as true. The constructor sets
        /// true, which stores 1.
        /// </summary>
        [XmlIgnore]
        public bool SupportsManualAdd
        {
            get { return (SupportsManualAddSerializable != 0); }
            set { SupportsManualAddSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// XmlSerializer reads and writes this int. A value such as 5 in the XML stays 5 when the
        /// object is written again, unless the bool setter runs and stores 1.
        /// </summary>
        [XmlElement("SupportsManualAdd")]
        public int SupportsManualAddSerializable { get; set; }

        [XmlElement("HostedDriverGuid")]
        public Guid HostedDriverGuid { get; set; }

        [XmlElement("DiscoveryName")]
        public string DiscoveryName { get; set; }

        [XmlAnyElement]
        public XmlElement[] Compatibility { get; set; }
    }
}
