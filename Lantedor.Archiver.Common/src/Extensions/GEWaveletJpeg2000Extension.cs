/*
 * Converts the GE wavelet JPEG 2000 extension's stored settings into legacy Omnicast XML. The
 * constructor stamps the base OmnicastGuid with this class's fixed GUID. ToOmnicastXml parses the
 * base SpecificSettings string into XmlGEWaveletJpeg2000Extensionconfiguration, writes one named
 * value per setting, then appends the base class's XML after them. Empty or unparsable settings
 * yield default values, such as command port 1024, rather than an exception.
 */
using System;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;
using Lantedor.Serialization;
using Lantedor.VideoSurveillance.Common.Enumerations;

// ReSharper disable once CheckNamespace

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// Provides the GE Jpeg 2000 wavelet implementation.
    /// </summary>
    [DataContract]
    public class GEWaveletJpeg2000Extension : ExtensionBase
    {
        #region constants
        private static readonly Guid ExtensionGuid = new Guid("{D4DF0AE0-327B-4f25-BBBE-DC3911BA5937}");
        /// <summary>
        /// Exposed through the static FirmwareUpgradeId property.
        /// </summary>
        private static readonly Guid FirmwareUpgradeEngineGuid = new Guid("{BB08CF6D-8938-4A54-9EDD-98F2033B33B6}");

        #endregion

        #region Properties

        /// <summary>
        /// Gets the extension Id.
        /// </summary>
        public static Guid ExtensionId => ExtensionGuid;

        /// <summary>
        /// Gets the extension type.
        /// </summary>
        public override OmnicastExtensionType ExtensionType => OmnicastExtensionType.GEDVMRE;

        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the guid of the firmware upgrade.
        /// </summary>
        public static Guid FirmwareUpgradeId => FirmwareUpgradeEngineGuid;
        #endregion

        #region Cstor
        /// <summary>
        /// Default constructor.
        /// </summary>
        public GEWaveletJpeg2000Extension()
        {
            // Makes the base OmnicastGuid match the GUID returned by the static ExtensionId.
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
            // Deserialize falls back to a default instance on empty or invalid SpecificSettings,
            // so the writes below still get values.
            XmlGEWaveletJpeg2000Extensionconfiguration geConfig = XmlGEWaveletJpeg2000Extensionconfiguration.Deserialize(SpecificSettings);

            writer.AddValue("CommandPort", geConfig.CommandPort.ToString(), 0);
            // The unit enum is written by name, so the defaults give "1" here and "Seconds" on the
            // next key.
            writer.AddValue("DiscoveryUnicastTimeout", geConfig.UnicastPeriod.ToString(), 0);
            writer.AddValue("DiscoveryUnicastTimeoutUnit", geConfig.UnicastPeriodUnit.ToString(), 0);
            // The password is the only value written with 1 as the last argument.
            writer.AddValue("Password", geConfig.DefaultPassword, 1);
            // DiscoveryPort is always the literal "0" here, not a configured value.
            writer.AddValue("DiscoveryPort", "0", 0);
            // One TransactionTimeout fills all three timeout keys; the default 5 writes "5" three
            // times.
            writer.AddValue("Timeout1", geConfig.TransactionTimeout.ToString(), 0);
            writer.AddValue("Timeout2", geConfig.TransactionTimeout.ToString(), 0);
            writer.AddValue("Timeout3", geConfig.TransactionTimeout.ToString(), 0);
            
            // The base XML goes after the extension-specific values.
            xml.Append(base.ToOmnicastXml(indentLevel, indentSpaces));

            return xml.ToString();
        }
        #endregion
    }
}
