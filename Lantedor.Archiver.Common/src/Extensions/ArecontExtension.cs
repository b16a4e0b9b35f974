using System;
using System.Runtime.Serialization;
using System.Text;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// Arecont extension
    /// </summary>
    [DataContract]
    public class ArecontExtension : ExtensionBase
    {
        #region Properties

        /// <summary>
        /// Fixed identifier, also stamped into OmnicastGuid by the constructor.
        /// </summary>
        private static readonly Guid ExtensionGuid = Guid.Parse("{6BD0330A-6007-46a5-A49C-26C2F612F1CA}");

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
        public override bool CanHaveMultipleInstance => false;

        /// <summary>
        /// Get the extension type
        /// </summary>
        public override OmnicastExtensionType ExtensionType
        {
            get
            {
                return OmnicastExtensionType.Arecont;
            }
        }
        #endregion

        #region Constructor(s)

        /// <summary>
        /// Constructor
        /// </summary>
        public ArecontExtension()
        {
            // Every instance carries the extension id as its OmnicastGuid.
            OmnicastGuid = ExtensionGuid;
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

            // Empty or unreadable settings give defaults: timeout 15, unicast period 1, the zero
            // unit value and null credentials.
            var specificExtensionConfig = XmlArecontExtensionConfiguration.Deserialize(SpecificSettings);
            xml.AddValue("DiscoveryUnicastTimeout", specificExtensionConfig.UnicastPeriod.ToString(), 0);
            xml.AddValue("DiscoveryUnicastTimeoutUnit", specificExtensionConfig.UnicastPeriodUnit.ToString(), 0);
            xml.AddValue("Password", specificExtensionConfig.DefaultPassword, OmniPersistenceXmlWriter.XmlValueType.Confidential);
            xml.AddValue("Username", specificExtensionConfig.DefaultUsername, OmniPersistenceXmlWriter.XmlValueType.Confidential);
            // Written as a fixed 0; the Arecont configuration has no discovery port of its own.
            xml.AddValue("DiscoveryPort", "0", 0);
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
