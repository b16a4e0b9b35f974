using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Lantedor.Serialization;
using Lantedor.VideoSurveillance.Common.Enumerations;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// This extension is used to configure a Lantedor unit
    /// </summary>
    [DataContract]
    public class LantedorExtension : ExtensionBase
    {
        /// <summary>
        /// Global extension id for the Lantedor driver
        /// Value : {48D74168-513C-485e-A720-7057BA5B9D9D}
        /// </summary>
        static readonly Guid ExtensionGuid = new Guid("{48D74168-513C-485e-A720-7057BA5B9D9D}");
        /// <summary>
        /// Public extension id that is used in the code.
        /// </summary>
        public static Guid ExtensionId
        {
            get { return ExtensionGuid; }
        }
        ///<inheritdoc/>
        public override OmnicastExtensionType ExtensionType
        {
            get { return OmnicastExtensionType.Lantedor; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LantedorExtension"/> class.
        /// The parameterless constructor is needed to ensure correct deserialization. Even if it is empty, it is needed.
        /// </summary>
        public LantedorExtension()
        {
            OmnicastGuid = ExtensionGuid;
        }

        ///<inheritdoc/>
        public override string ToOmnicastXml(uint indentLevel, uint indentSpaces)
        {
            StringBuilder sb = new StringBuilder();
            OmniPersistenceXmlWriter writer = new OmniPersistenceXmlWriter(sb, indentLevel, indentSpaces);
            XmlLantedorExtensionConfiguration Configuration = XmlLantedorExtensionConfiguration.Deserialize(SpecificSettings);
            // The write order MUST be respected
            writer.AddValue("UseHttps", Configuration.UseHttps ? "1" : "0", (uint)0);
            writer.AddValue("DiscoveryUnicastTimeout", Configuration.UnicastPeriod.ToString(), (uint)0);
            writer.AddValue("DiscoveryUnicastTimeoutUnit", Configuration.UnicastPeriodUnit.ToString(), (uint)0);
            // Only the credential entries pass 1 as the last argument.
            writer.AddValue("Password", Configuration.DefaultPassword, (uint)1);
            writer.AddValue("Username", Configuration.DefaultUsername, (uint)1);
            // DefaultHttpsPort is written whether or not UseHttps is set.
            writer.AddValue("DefaultHttpsPort", Configuration.DefaultHttpsPort.ToString(), (uint)0);
            // No discovery port is taken from the settings, so a literal 0 fills that slot.
            writer.AddValue("DiscoveryPort", "0", (uint)0);
            // The single TransactionTimeout value fills all three timeout slots.
            writer.AddValue("Timeout1", Configuration.TransactionTimeout.ToString(), (uint)0);
            writer.AddValue("Timeout2", Configuration.TransactionTimeout.ToString(), (uint)0);
            writer.AddValue("Timeout3", Configuration.TransactionTimeout.ToString(), (uint)0);
            // Base entries are appended after the driver-specific ones.
            sb.Append(base.ToOmnicastXml(indentLevel, indentSpaces));
            return sb.ToString();
        }

    }
}
