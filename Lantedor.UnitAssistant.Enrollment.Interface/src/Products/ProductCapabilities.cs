/*
 * Describes what a product type supports when a unit is added: username and password, three ports
 * that each have a support flag, a default number and a name, address forms, manual adding, and a
 * list of special feature names. The constructor supplies defaults for an instance built in code.
 * Such an instance starts as HTTP on port 80, with username, password, IPv4 and hostname enabled,
 * and with the secure and discovery ports off. DataContractSerializer does not run this
 * constructor, so a deserialized instance keeps only the member values it reads.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using Lantedor.UnitAssistant.Interface.Routables;

namespace Lantedor.UnitAssistant.Enrollment.Interface.Products
{
    /// <summary>
    /// This class defines the Capabilities of a product
    /// </summary>
    [DataContract]
    public class ProductCapabilities : ExtensibleDataObject
    {
        #region Properties

        [DataMember]
        public bool IsUsernameSupported { get; set; }

        [DataMember]
        public string DefaultUsername { get; set; }

        [DataMember]
        public bool IsPasswordSupported { get; set; }

        [DataMember]
        public bool IsCommandPortSupported { get; set; }

        [DataMember]
        public ushort DefaultCommandPort { get; set; }

        [DataMember]
        public string CommandPortName { get; set; }

        [DataMember]
        public bool IsSecureCommandPortSupported { get; set; }

        [DataMember]
        public ushort DefaultSecureCommandPort { get; set; }

        [DataMember]
        public string SecureCommandPortName { get; set; }

        [DataMember]
        public bool IsDiscoveryPortSupported { get; set; }

        [DataMember]
        public ushort DefaultDiscoveryPort { get; set; }

        [DataMember]
        public string DiscoveryPortName { get; set; }

        [DataMember]
        public bool IsIPv4Supported { get; set; }

        [DataMember]
        public bool IsIPv6Supported { get; set; }

        [DataMember]
        public bool IsHostnameSupported { get; set; }

        [DataMember]
        public bool IsManualAddSupported { get; set; }

        [DataMember]
        public List<string> SpecialFeatures { get; set; }

        #endregion

        #region Constructors

        public ProductCapabilities()
        {
            IsUsernameSupported = true;
            DefaultUsername = string.Empty;
            IsPasswordSupported = true;
            IsCommandPortSupported = true;
            // Ports 80 and 443 are the standard HTTP and HTTPS ports, which matches the names
            // HttpPort and HttpsPort set below.
            DefaultCommandPort = 80;
            CommandPortName = "HttpPort";
            IsSecureCommandPortSupported = false;
            DefaultSecureCommandPort = 443;
            SecureCommandPortName = "HttpsPort";
            IsDiscoveryPortSupported = false;
            // Zero goes with IsDiscoveryPortSupported being false, so no default discovery port is
            // offered.
            DefaultDiscoveryPort = 0;
            DiscoveryPortName = "DiscoveryPort";
            IsIPv4Supported = true;
            IsIPv6Supported = false;
            IsHostnameSupported = true;
            IsManualAddSupported = true;
            // Starts empty rather than null, so callers can add feature names without a null
            // check.
            SpecialFeatures = new List<string>();
        }

        #endregion
    }
}
