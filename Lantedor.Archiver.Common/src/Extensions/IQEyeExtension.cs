/*
 * Converts the IQEye extension's stored settings into legacy Omnicast XML. The constructor sets
 * the base OmnicastGuid to this class's fixed GUID. ToOmnicastXml parses SpecificSettings into
 * XmlIQEyeExtensionConfiguration, writes discovery, credential and timeout values, then appends
 * the base class's XML. Unlike the GE variant, it writes a username and no command port.
 */
using Lantedor.Serialization;
using System;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// Provides the IQEye implementation.
    /// </summary>
    [DataContract]
    public class IQEyeExtension : ExtensionBase
    {
        #region constants
        private static readonly Guid ExtensionGuid = new Guid("{C5143F81-C350-4ebe-B9BE-D5865D95497C}");

        #endregion

        #region Properties

        /// <summary>
        /// Gets the extension Id.
        /// </summary>
        public static Guid ExtensionId => ExtensionGuid;

        /// <summary>
        /// Gets the extension type.
        /// </summary>
        public override OmnicastExtensionType ExtensionType => OmnicastExtensionType.IQEye;

        #endregion

        #region Cstor
        /// <summary>
        /// Default constructor.
        /// </summary>
        public IQEyeExtension()
        {
            // Keeps the base OmnicastGuid equal to the static ExtensionId.
            OmnicastGuid = ExtensionGuid;
        }
        #endregion

        #region Serialization

        /// <summary>
        /// Serializes to Omnicast legacy XML.
        /// </summary>
        /// <returns>The XML.</returns>
        public override string ToOmnicastXml(uint indentLevel, uint indentSpaces)
        {
            var xml = new StringBuilder();
            var writer = new OmniPersistenceXmlWriter(xml, indentLevel, indentSpaces);
            // Empty or invalid SpecificSettings parse to defaults, including a 10 second
            // transaction timeout and a 1 second unicast period.
            XmlIQEyeExtensionConfiguration iqEyeConfig = XmlIQEyeExtensionConfiguration.Deserialize(SpecificSettings);

            writer.AddValue("DiscoveryUnicastTimeout", iqEyeConfig.UnicastPeriod.ToString(), 0);
            writer.AddValue("DiscoveryUnicastTimeoutUnit", iqEyeConfig.UnicastPeriodUnit.ToString(), 0);
            // The password and the username are the only values written with 1 as the last
            // argument.
            writer.AddValue("Password", iqEyeConfig.DefaultPassword, 1);
            writer.AddValue("Username", iqEyeConfig.DefaultUsername, 1);
            // DiscoveryPort is fixed at "0" whatever the configuration holds.
            writer.AddValue("DiscoveryPort", "0", 0);
            // The same TransactionTimeout is repeated under Timeout1, Timeout2 and Timeout3.
            writer.AddValue("Timeout1", iqEyeConfig.TransactionTimeout.ToString(), 0);
            writer.AddValue("Timeout2", iqEyeConfig.TransactionTimeout.ToString(), 0);
            writer.AddValue("Timeout3", iqEyeConfig.TransactionTimeout.ToString(), 0);

            // The base XML follows the extension values in the returned string.
            xml.Append(base.ToOmnicastXml(indentLevel, indentSpaces));

            return xml.ToString();
        }
        #endregion
    }
}
