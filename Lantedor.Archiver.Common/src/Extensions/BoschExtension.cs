using System;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// Login settings for Bosch cameras configuration
    /// </summary>
    public class BoschLogin
    {
        /// <summary>
        /// bosch cameras users
        /// </summary>
        public const string DefaultUsername = "service";

        /// <summary>
        /// bosch default camera password
        /// </summary>
        public const string DefaultPassword = "";
    }

    /// <summary>
    /// Command protocol for Bosch cameras configuration
    /// </summary>
    public class BoschCommandProtocol
    {
        /// <summary>
        /// communication protocol RCP
        /// </summary>
        public const string VcsCommandProtocolRcp = "RCP";

        /// <summary>
        /// Communication protocol HTTP
        /// </summary>
        public const string VcsCommandProtocolHttp = "HTTP";
    }

    /// <summary>
    /// Implements Bosch extension
    /// </summary>
    [DataContract]
    public class BoschExtension : ExtensionBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of BoschExtension (TCP based)
        /// </summary>
        /// <param name="discoveryPort">Port number</param>
        public BoschExtension(int discoveryPort)
        {
            // The given port replaces the default discovery port 1800, and all other settings are
            // defaults. OmnicastGuid stays the random one from the base constructor.
            var bosch = new XmlBoschExtensionConfiguration(discoveryPort);
            SpecificSettings = bosch.Serialize();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Serializes extension to backward compatible xml string. Omnicast specific
        /// </summary>
        /// <param name="indentLevel">Initial level to start indenting this xml</param>
        /// <param name="indentSpaces">Number of space per indent level</param>
        /// <returns>Extension in backward compatible omnicast xml</returns>
        public override string ToOmnicastXml(uint indentLevel, uint indentSpaces)
        {
            var builder = new StringBuilder();
            var writer = new OmniPersistenceXmlWriter(builder, indentLevel, indentSpaces);

            // This is a fresh copy of the settings; the sort below changes only this copy and
            // never SpecificSettings.
            var settings = XmlBoschExtensionConfiguration.Deserialize(SpecificSettings);

            // Specific settings
            writer.AddValue("Timeout", settings.TransactionTimeout.ToString(), (int)OmniXmlValueType.Numeric);
            writer.AddValue("CommandPort", settings.CommandPort.ToString(), (int)OmniXmlValueType.Numeric);

            //Secure ports.
            writer.AddValue("SecureCommandPort", settings.SecureCommandPort.ToString(), (int)OmniXmlValueType.Numeric);
            writer.AddValue("CommandProtocol", settings.CommandProtocol, (int)OmniXmlValueType.Numeric);
            writer.AddValue("UseHttps", settings.UseHttps ? "1" : "0", (int)OmniXmlValueType.Numeric);
            writer.AddValue("UseClientCertificate", settings.UseClientCertificate ? "1" : "0", (int)OmniXmlValueType.Numeric);
            writer.AddValue("ClientCertificateThumbprint", settings.ClientCertificateThumbprint);

            //RpcpServerPortNumber
            writer.AddValue("DiscoveryPort", settings.DiscoveryPort.ToString(), (int)OmniXmlValueType.Numeric);
            writer.AddValue("DiscoveryUnicastTimeout", settings.UnicastPeriod.ToString(), (int)OmniXmlValueType.Numeric);
            writer.AddValue("DiscoveryUnicastTimeoutUnit", settings.UnicastPeriodUnit.ToString(), (int)OmniXmlValueType.Numeric);
            // Booleans are written as "1" or "0".
            writer.AddValue("DiscoveryBroadcastEnabled", settings.UseBroadcast ? "1" : "0", (int)OmniXmlValueType.Numeric);

            writer.AddValue("DiscoveryBroadcastTimeout", settings.BroadcastPeriod.ToString(), (int)OmniXmlValueType.Numeric);
            writer.AddValue("DiscoveryMulticastEnabled", settings.UseMulticast ? "1" : "0", (int)OmniXmlValueType.Numeric);

            writer.AddValue("DiscoveryMulticastTimeout", settings.MulticastPeriod.ToString(), (int)OmniXmlValueType.Numeric);

            // Bosch IP ADDRESS
            IPAddress ip;
            // When IpAddress does not parse, DiscoveryMulticastIpAddress is left out entirely.
            if (IPAddress.TryParse(settings.IpAddress, out ip))
            {
                writer.AddValue("DiscoveryMulticastIpAddress",
                                BitConverter.ToInt32(ip.GetAddressBytes().Reverse().ToArray(), 0).ToString(),
                                (int)OmniXmlValueType.Numeric);
            }

            // Written without a value type argument, so the writer's own default type applies.
            writer.AddValue("UnitUsername", settings.DefaultUsername);
            writer.AddValue("Password", settings.DefaultPassword);

            // The VRM folder is written only for a non-null, non-empty server list.
            if (settings.VRMServers != null)
            {
                // VRM Servers
                if (settings.VRMServers.Any())
                {
                    writer.AddFolder("VRM");
                    // The playback mode enum is written as its integer value.
                    writer.AddValue("ConnectionType", ((int)settings.PlaybackMode).ToString(), (int)OmniXmlValueType.Numeric);
                    // Sorted before writing, so the numbered subfolders 0..n-1 follow the sorted
                    // order.
                    settings.SortVRMServers();
                    for (int i = 0; i < settings.VRMServers.Count; ++i)
                    {
                        writer.AddFolder(i);
                        var vrmLogin = settings.VRMServers[i];
                        // The password is written as stored, under the name EncryptedPassword.
                        writer.AddValue("EncryptedPassword", vrmLogin.Password);
                        writer.AddValue("Url", vrmLogin.ServerUrl);
                        writer.AddValue("Username", vrmLogin.Username);
                        writer.EndFolder(i);
                    }
                    writer.EndFolder("VRM");
                }
            }

            // Base class info
            builder.Append(base.ToOmnicastXml(indentLevel, indentSpaces));
            return builder.ToString();
        }

        /// <summary>
        /// Gets true to enable multiple connection on same endpoint using different discovery port
        /// </summary>
        public override bool CanHaveMultipleInstance => true;

        /// <summary>
        /// Gets discovery port used for this endpoint
        /// </summary>
        public override int DiscoveryPort => XmlBoschExtensionConfiguration.Deserialize(SpecificSettings).DiscoveryPort;

        /// <summary>
        /// Gets type of extension
        /// </summary>
        public override OmnicastExtensionType ExtensionType => OmnicastExtensionType.Bosch;
        #endregion Methods

        #region Fields

        /// <summary>
        /// Fixed type id that ExtensionBuilder maps to OmnicastExtensionType.Bosch. Unlike Axis, it
        /// is never assigned to OmnicastGuid.
        /// </summary>
        private static readonly Guid ExtensionGuid = new Guid("{AD64314A-2D95-4deb-9843-A5D6EC08E753}");

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets unique Id for proxy
        /// </summary>
        public static Guid ExtensionId => ExtensionGuid;
        #endregion Properties
    }
}
