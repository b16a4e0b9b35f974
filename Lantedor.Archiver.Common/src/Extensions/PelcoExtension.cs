/*
 * Converts the Pelco extension's stored settings into legacy Omnicast XML. The constructor sets
 * the base OmnicastGuid to this class's fixed GUID. ToOmnicastXml parses SpecificSettings into
 * XmlPelcoExtensionConfiguration, writes discovery, credential and timeout values, then appends
 * the base class's XML after them.
 */
using System;
using System.Runtime.Serialization;
using System.Text;
using Lantedor.Serialization;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// Provides the Pelco implementation.
    /// </summary>
    [DataContract]
    public class PelcoExtension : ExtensionBase
    {
        #region constants
        private static readonly Guid ExtensionGuid = new Guid("{6F6954F7-D629-4d28-9C8E-4BBFE329DA32}");

        #endregion

        #region Properties
      
        /// <summary>
        /// Gets the extension Id.
        /// </summary>
        public static Guid ExtensionId => ExtensionGuid;

        /// <summary>
        /// Gets the extension type.
        /// </summary>
        public override OmnicastExtensionType ExtensionType => OmnicastExtensionType.Pelco;

        #endregion

        #region Cstor

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PelcoExtension()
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
            // Empty or invalid SpecificSettings fall back to defaults, including a 35 second
            // transaction timeout.
            XmlPelcoExtensionConfiguration pelcoConfig = XmlPelcoExtensionConfiguration.Deserialize(SpecificSettings);

            writer.AddValue("DiscoveryUnicastTimeout", pelcoConfig.UnicastPeriod.ToString(), 0);
            writer.AddValue("DiscoveryUnicastTimeoutUnit", pelcoConfig.UnicastPeriodUnit.ToString(), 0);
            // The credentials are the only values written with 1 as the last argument.
            writer.AddValue("Password", pelcoConfig.DefaultPassword, 1);
            writer.AddValue("Username", pelcoConfig.DefaultUsername, 1);
            // DiscoveryPort is always "0" here.
            writer.AddValue("DiscoveryPort", "0", 0);
            // The single TransactionTimeout is repeated under all three timeout keys, "35" each by
            // default.
            writer.AddValue("Timeout1", pelcoConfig.TransactionTimeout.ToString(), 0);
            writer.AddValue("Timeout2", pelcoConfig.TransactionTimeout.ToString(), 0);
            writer.AddValue("Timeout3", pelcoConfig.TransactionTimeout.ToString(), 0);

            // The base XML follows the extension values.
            xml.Append(base.ToOmnicastXml(indentLevel, indentSpaces));

            return xml.ToString();
        }
        #endregion
    }
}
