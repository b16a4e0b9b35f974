/*
 * Converts the Panasonic extension's stored settings into legacy Omnicast XML. The constructor
 * sets the base OmnicastGuid to this class's fixed GUID. ToOmnicastXml parses SpecificSettings
 * into XmlPanasonicExtensionConfiguration and writes discovery, credential, HTTPS, TCP
 * notification and timeout values before appending the base class's XML. It also reads the base
 * IsPrimaryArchiver flag, so the output differs between primary and non-primary archivers.
 */
using System;
using System.Runtime.Serialization;
using System.Text;
using Lantedor.Serialization;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// Provides the Panasonic implementation.
    /// </summary>
    [DataContract]
    public class PanasonicExtension : ExtensionBase
    {
        #region constants
        private static readonly Guid ExtensionGuid = new Guid("{72A434B9-1816-4f8a-B8E5-B388D7A9E510}");

        #endregion

        #region Properties

        /// <summary>
        /// Gets the extension Id.
        /// </summary>
        public static Guid ExtensionId => ExtensionGuid;

        /// <summary>
        /// Gets the extension type.
        /// </summary>
        public override OmnicastExtensionType ExtensionType => OmnicastExtensionType.Panasonic;

        #endregion

        #region Cstor

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PanasonicExtension()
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
            // Empty or invalid settings give the defaults: TCP port 1818, HTTPS off with port 443,
            // and a 10 second timeout.
            XmlPanasonicExtensionConfiguration panasonicConfig = XmlPanasonicExtensionConfiguration.Deserialize(SpecificSettings);

            writer.AddValue("DiscoveryUnicastTimeout", panasonicConfig.UnicastPeriod.ToString(), 0);
            writer.AddValue("DiscoveryUnicastTimeoutUnit", panasonicConfig.UnicastPeriodUnit.ToString(), 0);
            writer.AddValue("Password", panasonicConfig.DefaultPassword, 1);
            writer.AddValue("Username", panasonicConfig.DefaultUsername, 1);
            writer.AddValue("DiscoveryPort", "0", 0);
            // The boolean is written as "1" or "0".
            writer.AddValue("UseHttps", panasonicConfig.UseHttps ? "1" : "0", 0);
            writer.AddValue("DefaultHttpsPort", panasonicConfig.DefaultHttpsPort.ToString(), 0);
            // The configuration's TcpPort is written under the TcpNotificationPort key, "1818" by
            // default.
            writer.AddValue("TcpNotificationPort", panasonicConfig.TcpPort.ToString(), 0);
            // The slot depends only on the archiver role: "1" when IsPrimaryArchiver is true,
            // otherwise "2".
            writer.AddValue("TcpNotificationSlot", IsPrimaryArchiver ? "1" : "2", 0);
            // One TransactionTimeout fills all three timeout keys.
            writer.AddValue("Timeout1", panasonicConfig.TransactionTimeout.ToString(), 0);
            writer.AddValue("Timeout2", panasonicConfig.TransactionTimeout.ToString(), 0);
            writer.AddValue("Timeout3", panasonicConfig.TransactionTimeout.ToString(), 0);

            // The base XML is appended after the extension values.
            xml.Append(base.ToOmnicastXml(indentLevel, indentSpaces));

            return xml.ToString();
        }

        #endregion
    }
}
