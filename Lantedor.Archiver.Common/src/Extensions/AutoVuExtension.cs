/*
 * Describes an AutoVu extension whose settings live as XML text in the inherited SpecificSettings.
 * ToOmnicastXml reads that text back into an XmlAutoVuExtensionConfiguration, writes each setting
 * as a named value through OmniPersistenceXmlWriter into a shared StringBuilder, and then appends
 * the base class output. The constructor stamps the fixed class GUID on every instance.
 */
using System;
using System.Runtime.Serialization;
using System.Text;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// AutoVu extension
    /// </summary>
    [DataContract]
    public class AutoVuExtension : ExtensionBase
    {
        #region Properties

        private static readonly Guid ExtensionGuid = Guid.Parse("{8DC994C1-B10C-4ce1-8AB3-2EF3FD43FC24}");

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
        /// Get the extension type
        /// </summary>
        public override OmnicastExtensionType ExtensionType
        {
            get
            {
                return OmnicastExtensionType.AutoVu;
            }
        }
        #endregion

        #region Constructor(s)

        /// <summary>
        /// Constructor
        /// </summary>
        public AutoVuExtension()
        {
            // Every instance gets the same identifier, the one ExtensionId returns.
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

            // A null, empty or unparsable SpecificSettings yields a default configuration
            // (TransactionTimeout 15, UnicastPeriod 1) instead of an exception.
            var specificExtensionConfig = XmlAutoVuExtensionConfiguration.Deserialize(SpecificSettings);
            // Booleans are written as "1" or "0".
            xml.AddValue("UseHttps", specificExtensionConfig.UseHttps ? "1" : "0", 0);
            xml.AddValue("DiscoveryUnicastTimeout", specificExtensionConfig.UnicastPeriod.ToString(), 0);
            xml.AddValue("DiscoveryUnicastTimeoutUnit", specificExtensionConfig.UnicastPeriodUnit.ToString(), 0);
            // Credentials are tagged Confidential, while the other values pass 0 as their value
            // type.
            xml.AddValue("Password", specificExtensionConfig.DefaultPassword, OmniPersistenceXmlWriter.XmlValueType.Confidential);
            xml.AddValue("Username", specificExtensionConfig.DefaultUsername, OmniPersistenceXmlWriter.XmlValueType.Confidential);
            xml.AddValue("DefaultHttpsPort", specificExtensionConfig.DefaultHttpsPort.ToString(), 0);
            // The discovery port is written as the literal "0", not read from the configuration.
            xml.AddValue("DiscoveryPort", "0", 0);
            // One TransactionTimeout feeds all three timeout keys, so the default 15 is written as
            // 15, 15 and 15.
            xml.AddValue("Timeout1", specificExtensionConfig.TransactionTimeout.ToString(), 0);
            xml.AddValue("Timeout2", specificExtensionConfig.TransactionTimeout.ToString(), 0);
            xml.AddValue("Timeout3", specificExtensionConfig.TransactionTimeout.ToString(), 0);

            // The base output goes after the AutoVu values and uses the same indentation
            // arguments.
            stringBuilder.Append(base.ToOmnicastXml(indentLevel, indentSpaces));

            return stringBuilder.ToString();
        }
        #endregion
    }
}
