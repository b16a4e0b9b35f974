using System;
using System.Runtime.Serialization;
using System.Text;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// Act-i extension
    /// </summary>
    [DataContract]
    public class ActiExtension : ExtensionBase
    {
        #region Properties

        /// <summary>
        /// Fixed identifier returned by ExtensionId.
        /// </summary>
        private static readonly Guid ExtensionGuid = Guid.Parse("{590A835C-3A0F-4215-BE8A-07A745429253}");

        /// <summary>
        /// The ID of the extension
        /// </summary>
        public static Guid ExtensionId
        {
            get
            {
                return ExtensionGuid;
            }
        }

        /// <summary>
        /// Indicate if we can have multiple instance of this extension
        /// </summary>
        public override bool CanHaveMultipleInstance => true;

        /// <summary>
        /// Return the port to use to discover the extension.
        /// </summary>
        public override int DiscoveryPort
        {
            get
            {
                // The settings string is parsed on every read. When it is empty or cannot be
                // parsed, the default port 6005 comes back.
                return XmlActiExtensionConfiguration.Deserialize(SpecificSettings).DiscoveryPort;
            }
        }

        /// <summary>
        /// Get the extension type
        /// </summary>
        public override OmnicastExtensionType ExtensionType
        {
            get
            {
                return OmnicastExtensionType.ACTi;
            }
        }
        #endregion

        #region Constructor(s)

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="discoveryPort">Port to use to do discovery.</param>
        public ActiExtension(int discoveryPort)
        {
            // The port lives only in the serialized SpecificSettings. The reply port is stored as
            // the port plus one, e.g. 6010 gives 6011.
            var extensionConfig = new XmlActiExtensionConfiguration(discoveryPort);
            SpecificSettings = extensionConfig.Serialize();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Return the extension in settings format
        /// </summary>
        /// <param name="indentLevel">The initial indentation level</param>
        /// <param name="indentSpaces">The number of space per indent level</param>
        public override string ToOmnicastXml(uint indentLevel, uint indentSpaces)
        {
            var stringBuilder = new StringBuilder();
            var xml = new OmniPersistenceXmlWriter(stringBuilder, indentLevel, indentSpaces);

            // Parsed once for all values below; empty or unreadable settings give the
            // configuration defaults.
            var specificExtensionConfig = XmlActiExtensionConfiguration.Deserialize(SpecificSettings);
            xml.AddValue("DiscoveryBroadcastTimeout", specificExtensionConfig.BroadcastPeriod.ToString(), 0);
            // Flags are written as "1" or "0", and the unit enum by its name.
            xml.AddValue("DiscoveryBroadcastEnabled", specificExtensionConfig.UseBroadcast ? "1" : "0", 0);
            xml.AddValue("DiscoveryUnicastTimeout", specificExtensionConfig.UnicastPeriod.ToString(), 0);
            xml.AddValue("DiscoveryUnicastTimeoutUnit", specificExtensionConfig.UnicastPeriodUnit.ToString(), 0);
            // Credentials are passed as Confidential values; they are null unless present in the
            // settings.
            xml.AddValue("Password", specificExtensionConfig.DefaultPassword, OmniPersistenceXmlWriter.XmlValueType.Confidential);
            xml.AddValue("Username", specificExtensionConfig.DefaultUsername, OmniPersistenceXmlWriter.XmlValueType.Confidential);
            // The same discovery port is written under both DiscoveryPort and DiscoveryPort1, with
            // the reply port as DiscoveryPort2.
            xml.AddValue("DiscoveryPort", specificExtensionConfig.DiscoveryPort.ToString(), 0);
            xml.AddValue("DiscoveryPort1", specificExtensionConfig.DiscoveryPort.ToString(), 0);
            xml.AddValue("DiscoveryPort2", specificExtensionConfig.DiscoveryReplyPort.ToString(), 0);
            // One TransactionTimeout feeds all three timeout keys.
            xml.AddValue("Timeout1", specificExtensionConfig.TransactionTimeout.ToString(), 0);
            xml.AddValue("Timeout2", specificExtensionConfig.TransactionTimeout.ToString(), 0);
            xml.AddValue("Timeout3", specificExtensionConfig.TransactionTimeout.ToString(), 0);

            // Base settings follow the extension-specific values in the output.
            stringBuilder.Append(base.ToOmnicastXml(indentLevel, indentSpaces));

            return stringBuilder.ToString();
        }
        #endregion
    }
}
