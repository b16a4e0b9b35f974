/*
 * Converts the Optelecom extension's stored settings into legacy Omnicast XML. The constructor
 * sets the base OmnicastGuid to this class's fixed GUID. ToOmnicastXml parses SpecificSettings
 * into XmlOptelecomExtensionConfiguration and writes an HTTPS flag, then discovery, credential and
 * timeout values. It then appends the base class's XML.
 */
using Lantedor.Serialization;
using System;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// Provides the Opteleco M implementation.
    /// </summary>
    [DataContract]
    public class OptelecomExtension : ExtensionBase
    {
        #region constants
        private static readonly Guid ExtensionGuid = new Guid("{5152E215-E6D0-4ca2-86B1-06788A88A8CF}");

        #endregion

        #region Properties
  
        /// <summary>
        /// Gets the extension Id.
        /// </summary>
        public static Guid ExtensionId => ExtensionGuid;

        /// <summary>
        /// Gets the extension type.
        /// </summary>
        public override OmnicastExtensionType ExtensionType => OmnicastExtensionType.OpteleCOM;

        #endregion

        #region Cstor

        /// <summary>
        /// Default constructor.
        /// </summary>
        public OptelecomExtension()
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
            // Defaults apply when SpecificSettings is empty or invalid, for example a 15 second
            // transaction timeout and UseHttps false.
            XmlOptelecomExtensionConfiguration config = XmlOptelecomExtensionConfiguration.Deserialize(SpecificSettings);

            // The boolean is written as "1" or "0", not as "True" or "False".
            writer.AddValue("UseHttps", config.UseHttps ? "1" : "0", 0);
            writer.AddValue("DiscoveryUnicastTimeout", config.UnicastPeriod.ToString(), 0);
            writer.AddValue("DiscoveryUnicastTimeoutUnit", config.UnicastPeriodUnit.ToString(), 0);
            // The credentials are the only values written with 1 as the last argument.
            writer.AddValue("Password", config.DefaultPassword, 1);
            writer.AddValue("Username", config.DefaultUsername, 1);
            // DiscoveryPort is always written as "0".
            writer.AddValue("DiscoveryPort", "0", 0);
            // TransactionTimeout is copied into all three timeout keys, so the default gives "15"
            // three times.
            writer.AddValue("Timeout1", config.TransactionTimeout.ToString(), 0);
            writer.AddValue("Timeout2", config.TransactionTimeout.ToString(), 0);
            writer.AddValue("Timeout3", config.TransactionTimeout.ToString(), 0);

            // The base XML follows the extension values.
            xml.Append(base.ToOmnicastXml(indentLevel, indentSpaces));

            return xml.ToString();
        }

        #endregion
    }
}
