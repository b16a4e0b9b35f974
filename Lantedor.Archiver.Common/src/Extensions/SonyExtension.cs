/*
 * Converts the Sony extension's stored settings into legacy Omnicast XML. The constructor sets the
 * base OmnicastGuid to this class's fixed GUID. ToOmnicastXml parses SpecificSettings into
 * XmlSonyExtensionConfiguration and writes an HTTPS flag, discovery and credential values, the
 * HTTPS port and timeouts. It then appends the base class's XML.
 */
using System;
using System.Runtime.Serialization;
using System.Text;
using Lantedor.Serialization;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// Provides the Sony implementation.
    /// </summary>
    [DataContract]
    public class SonyExtension : ExtensionBase
    {
        #region constants
        private static readonly Guid ExtensionGuid = new Guid("{759B7E57-F7C8-4fe3-90C9-CCF527BB8AF9}");

        #endregion

        #region Properties
 
        /// <summary>
        /// Gets the extension Id.
        /// </summary>
        public static Guid ExtensionId => ExtensionGuid;

        /// <summary>
        /// Gets the extension type.
        /// </summary>
        public override OmnicastExtensionType ExtensionType => OmnicastExtensionType.Sony;

        #endregion

        #region Cstor

        /// <summary>
        /// Default constructor.
        /// </summary>
        public SonyExtension()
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
            // Empty or invalid settings give the defaults: a 35 second timeout, HTTPS port 443 and
            // UseHttps false.
            XmlSonyExtensionConfiguration sonyConfig = XmlSonyExtensionConfiguration.Deserialize(SpecificSettings);

            // The boolean is written as "1" or "0".
            writer.AddValue("UseHttps", sonyConfig.UseHttps ? "1" : "0", 0);
            writer.AddValue("DiscoveryUnicastTimeout", sonyConfig.UnicastPeriod.ToString(), 0);
            writer.AddValue("DiscoveryUnicastTimeoutUnit", sonyConfig.UnicastPeriodUnit.ToString(), 0);
            writer.AddValue("Password", sonyConfig.DefaultPassword, 1);
            writer.AddValue("Username", sonyConfig.DefaultUsername, 1);
            // The HTTPS port is written even when UseHttps is false, "443" by default.
            writer.AddValue("DefaultHttpsPort", sonyConfig.DefaultHttpsPort.ToString(), 0);
            // DiscoveryPort is always "0".
            writer.AddValue("DiscoveryPort", "0", 0);
            // One TransactionTimeout fills all three timeout keys.
            writer.AddValue("Timeout1", sonyConfig.TransactionTimeout.ToString(), 0);
            writer.AddValue("Timeout2", sonyConfig.TransactionTimeout.ToString(), 0);
            writer.AddValue("Timeout3", sonyConfig.TransactionTimeout.ToString(), 0);

            // The base XML is appended after the extension values.
            xml.Append(base.ToOmnicastXml(indentLevel, indentSpaces));

            return xml.ToString();
        }
        #endregion
    }
}
