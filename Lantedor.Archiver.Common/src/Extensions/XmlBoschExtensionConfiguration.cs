using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Lantedor.Platform.Audit;
using Lantedor.Serialization;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.VideoSurveillance.BusinessObjects;
using Lantedor.VideoSurveillance.Common.Enumerations;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// Contains VRM configuration information for Bosch extension
    /// </summary>
    [Serializable]
    public sealed class VRMLogin
    {
        /// <summary>
        /// Gets or sets encrypted password
        /// </summary>
        [XmlElement("P")]
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets priority of the login
        /// </summary>
        [XmlElement("PR")]
        public uint Priority { get; set; }

        /// <summary>
        /// Gets or sets VRM url format:
        /// service://service@ip1:ip2:ip3:ip4:port
        /// Where service is the service string that corresponds to the device we want to store
        /// or the one that we want to use for playback.
        /// ip1 .. ip4 is the ip address of the VRM server.
        /// port is the port number under which the VRM service is running on the server.
        /// </summary>
        [XmlElement("URL")]
        public string ServerUrl { get; set; }

        /// <summary>
        /// Gets or sets the username
        /// </summary>
        [XmlElement("U")]
        public string Username { get; set; }

        /// <summary>
        /// Keeps unmapped child elements of a Login through a Deserialize then Serialize round
        /// trip. The element names P, PR, URL and U are the stored format, so renaming them stops
        /// existing settings from being read.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Compatibility { get; set; }

        /// <summary>
        /// Parameterless constructor for XML serialization.
        /// Initializes a new instance of VRMLogin (hide constructor to avoid obsolete API calls)
        /// </summary>
        public VRMLogin()
        {
            // Strings start empty rather than null, so a login read without these elements still
            // holds empty strings.
            ServerUrl = string.Empty;
            Username = string.Empty;
            Password = string.Empty;
        }

        /// <summary>
        /// Parameterized constructor.
        /// Initializes a new instance of VRMLogin (hide constructor to avoid obsolete API calls)
        /// </summary>
        /// <param name="priority">Priority</param>
        /// <param name="server">Server url</param>
        /// <param name="username">Username</param>
        /// <param name="encryptedPassword">Password</param>
        public VRMLogin(uint priority, string server, string username, string encryptedPassword)
        {
            // The password is stored as given; nothing here encrypts it.
            Priority = priority;
            ServerUrl = server;
            Username = username;
            Password = encryptedPassword;
        }
    }

    /// <summary>
    /// contains Bosch specific settings
    /// </summary>
    [Serializable]
    [XmlRoot("XmlBoschExtensionConfiguration")]
    public sealed class XmlBoschExtensionConfiguration :
        XmlVideoUnitExtensionConfiguration,
        IAuditable
    {
        #region Properties

        /// <summary>
        /// Gets or sets the broadcast period in seconds (used for discovery)
        /// </summary>
        [XmlElement("BroadcastPeriod")]
        public int BroadcastPeriod { get; set; }

        /// <summary>
        /// Gets or sets the command TCP port (used when RPCP port unavailable)
        /// </summary>
        [XmlElement("CommandPort")]
        public int CommandPort { get; set; }

        /// <summary>
        /// Gets or sets the secure command TCP port (used when RPCP port unavailable)
        /// </summary>
        [XmlElement("SecureCommandPort")]
        public int SecureCommandPort { get; set; }

        /// <summary>
        /// Gets or sets if https should be enabled.
        /// </summary>
        [XmlElement("UseHttps")]
        public bool UseHttps { get; set; }

        /// <summary>
        /// Gets or sets if client certificate should be enabled.
        /// </summary>
        [XmlElement("UseClientCertificate")]
        public bool UseClientCertificate { get; set; }

        /// <summary>
        /// Gets or sets the client certificate thumb print
        /// </summary>
        [XmlElement("ClientCertificateThumbprint")]
        public string ClientCertificateThumbprint { get; set; }

        /// <summary>
        /// Gets or sets the default username
        /// </summary>
        [XmlElement("DefaultUsername")]
        public string DefaultUsername { get; set; }

        /// <summary>
        /// Gets or sets the default password
        /// </summary>
        [XmlElement("DefaultPassword")]
        public string DefaultPassword { get; set; }

        /// <summary>
        /// Gets or sets TCP port which server used to send commands
        /// </summary>
        [XmlElement("DiscoveryPort")]
        public override int DiscoveryPort { get; set; }

        /// <summary>
        /// Gets or sets IP address of the network interface used to multicast discovery
        /// </summary>
        [XmlElement("IpAddress")]
        public string IpAddress { get; set; }

        /// <summary>
        /// Gets or sets the multicast period in seconds (used for discovery)
        /// </summary>
        [XmlElement("MulticastPeriod")]
        public int MulticastPeriod { get; set; }

        /// <summary>
        /// Gets or sets enum defining how to treat streams from VRM
        /// </summary>
        [XmlElement("PlaybackMode")]
        public VRMPlaybackMode PlaybackMode { get; set; }

        /// <summary>
        /// Gets or sets timeout when using unicast discovery
        /// </summary>
        [XmlElement("TransactionTimeout")]
        public int TransactionTimeout { get; set; }

        /// <summary>
        /// Gets or sets the period after which we will re-discover available cameras
        /// </summary>
        [XmlElement("UnicastPeriod")]
        public int UnicastPeriod { get; set; }

        /// <summary>
        /// Gets or sets the unit in which the unicast period will be expressed (used for discovery)
        /// </summary>
        [XmlElement("UnicastPeriodUnit")]
        public UnicastPeriodUnits UnicastPeriodUnit { get; set; }

        /// <summary>
        /// Gets or sets enable/disable broadcast metadata discovery
        /// </summary>
        [XmlElement("UseBroadcast")]
        public bool UseBroadcast { get; set; }

        /// <summary>
        /// Gets or sets enable/disable unicast discovery
        /// </summary>
        [XmlElement("UseMulticast")]
        public bool UseMulticast { get; set; }

        /// <summary>
        /// Gets or sets Command protocol(valid protocol 'RCP', 'HTTP')
        /// </summary>
        [XmlElement("CommandProtocol")]
        [StringAudit("1de4a47f-a5d3-414b-80fe-a7e9c96743d6", 17014)]
        public string CommandProtocol { get; set; }

        /// <summary>
        /// Gets or sets a list of all the known VRM servers
        /// </summary>
        [XmlArray("VRMServers")]
        [XmlArrayItem("Login")]
        public List<VRMLogin> VRMServers { get; set; }

        /// <summary>
        /// Captures elements not mapped above, so they survive a Deserialize then Serialize round
        /// trip.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Compatibility { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new <see cref="XmlBoschExtensionConfiguration"/> instance.
        /// </summary>
        public XmlBoschExtensionConfiguration()
        {
            // XmlSerializer calls this constructor before reading, so elements absent from stored
            // XML keep these defaults: HTTP on command port 80, secure port 443, timeout 5,
            // discovery port 1800, unicast every 1 hour, multicast and broadcast off.
            TransactionTimeout = 5;
            CommandPort = 80;
            SecureCommandPort = 443;
            CommandProtocol = BoschCommandProtocol.VcsCommandProtocolHttp;
            UseHttps = false;
            UseClientCertificate = false;

            DiscoveryPort = 1800;
            UnicastPeriod = 1;
            UnicastPeriodUnit = UnicastPeriodUnits.Hours;
            UseMulticast = false;
            MulticastPeriod = 1;
            // Default multicast group for discovery; ToOmnicastXml writes it as an integer.
            IpAddress = "225.86.67.83";
            UseBroadcast = false;
            BroadcastPeriod = 1;
            // The username defaults to "service"; the default password is not set here.
            DefaultUsername = BoschLogin.DefaultUsername;

            // Starts non-null, so callers see an empty list when no servers are configured.
            VRMServers = new List<VRMLogin>();
        }

        /// <summary>
        /// Initializes a new XmlBoschExtensionConfiguration instance.
        /// </summary>
        /// <param name="discoveryPort">The discovery port</param>
        public XmlBoschExtensionConfiguration(int discoveryPort)
            : this()
        {
            // Runs after this(), so it overrides the 1800 default. A 0, as passed by
            // ExtensionBuilder.Build without a port, is stored as is.
            DiscoveryPort = discoveryPort;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Deserializes a string version to a XmlBoschExtensionConfiguration class
        /// </summary>
        /// <param name="sXml">Serialized class</param>
        /// <returns>Initialized Class</returns>
        public static XmlBoschExtensionConfiguration
            Deserialize(string sXml)
        {
            // Null or empty input returns defaults without parsing.
            if (!string.IsNullOrEmpty(sXml))
            {
                var xmlSerializer = new XmlSerializer(typeof(XmlBoschExtensionConfiguration));
                try
                {
                    using (var reader = new StringReader(sXml))
                    {
                        return xmlSerializer.Deserialize(reader) as XmlBoschExtensionConfiguration;
                    }
                }
                catch (Exception) { }
            }
            // Any parse error is swallowed and defaults are returned. That includes discovery port
            // 1800, not the port the extension was created with.
            return new XmlBoschExtensionConfiguration();
        }

        /// <summary>
        /// Serializes a config class to XML string with short type names
        /// </summary>
        public string Serialize()
        {
            return SerializationHelper.SerializeToCompactXml(this, typeof(XmlBoschExtensionConfiguration), true);
        }

        /// <summary>
        /// Sorts VRM servers by their priority
        /// </summary>
        public void SortVRMServers()
        {
            // Sorts the list in place; a null list is left untouched.
            if (VRMServers != null)
            {
                VRMServers.Sort((x, y) => x.Priority.CompareTo(y.Priority));
            }
        }

        #endregion Methods
    }
}
