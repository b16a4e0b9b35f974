using System;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Schema;
using System.Xml.Serialization;
using Lantedor.VideoSurveillance.BusinessObjects;
using Lantedor.VideoSurveillance.Common.Enumerations;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// Implements Axis extension
    /// </summary>
    [DataContract]
    public class AxisExtension : ExtensionBase
    {
        /// <summary>
        /// Gets unique Id for Axis extension
        /// </summary>
        public static Guid ExtensionId => ExtensionGuid;

        /// <summary>
        /// Gets type of extension
        /// </summary>
        public override OmnicastExtensionType ExtensionType => OmnicastExtensionType.Axis;

        /// <summary>
        /// Initializes a new instance of <see cref="AxisExtension"/>.
        /// </summary>
        public AxisExtension()
        {
            // Replaces the random guid set by the base constructor with the fixed Axis id, so
            // every Axis instance shares one OmnicastGuid. Equals and ExtensionList.Find(Guid)
            // therefore see two Axis instances as the same entry.
            OmnicastGuid = ExtensionGuid;
        }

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

            // Empty or unreadable SpecificSettings gives a default configuration instead of
            // failing, so every value below is always written.
            var settings = XmlAxisExtensionConfiguration.Deserialize(SpecificSettings);

            // Specific settings
            writer.AddValue("DiscoveryUnicastTimeout", settings.UnicastPeriod.ToString(), (int)OmniXmlValueType.Numeric);
            writer.AddValue("DiscoveryUnicastTimeoutUnit", settings.UnicastPeriodUnit.ToString(), (int)OmniXmlValueType.Numeric);
            writer.AddValue("Password", settings.DefaultPassword, (int)OmniXmlValueType.String);
            writer.AddValue("Username", settings.DefaultUsername, (int)OmniXmlValueType.String);
            writer.AddValue("RtspPort", settings.RtspPort.ToString(), (int)OmniXmlValueType.Numeric);
            // Booleans are written as "1" or "0".
            writer.AddValue("UseRtspsWhenAvailable", settings.UseRtspsWhenAvailable ? "1" : "0", (int)OmniXmlValueType.Numeric);
            // DiscoveryPort is always written as 0 for Axis, whatever is stored.
            writer.AddValue("DiscoveryPort", "0", (int)OmniXmlValueType.Numeric);

            // Advanced settings
            writer.AddValue("UseHttps", settings.UseHttps ? "1" : "0", (int)OmniXmlValueType.Numeric);
            writer.AddValue("DefaultHttpsPort", settings.DefaultHttpsPort.ToString(), (int)OmniXmlValueType.Numeric);
            // One TransactionTimeout feeds all three timeout entries; a stored 15 writes 15 three
            // times.
            writer.AddValue("Timeout1", settings.TransactionTimeout.ToString(), (int)OmniXmlValueType.Numeric);
            writer.AddValue("Timeout2", settings.TransactionTimeout.ToString(), (int)OmniXmlValueType.Numeric);
            writer.AddValue("Timeout3", settings.TransactionTimeout.ToString(), (int)OmniXmlValueType.Numeric);
            writer.AddValue("UseDNS", settings.UseDNS ? "1" : "0", (int)OmniXmlValueType.Numeric);

            // Base class info
            builder.Append(base.ToOmnicastXml(indentLevel, indentSpaces));

            // The base class values (advanced settings, then RefuseUnsecureAuthentication) were
            // appended after the Axis values, so they come last.
            return builder.ToString();
        }

        private static readonly Guid ExtensionGuid = new Guid("{87D3B215-C462-4f2a-9D55-BACB3614A123}");
    }
}
