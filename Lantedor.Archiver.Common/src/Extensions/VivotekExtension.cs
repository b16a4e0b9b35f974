using System;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// Represents the links needed for the Omnicast archiver to correctly
    /// load the Vivotek extension as if it was an integral part of the archiver.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    public class VivotekExtension : ExtensionBase
    {
        /// <summary>
        /// The unique id of the extension
        /// </summary>
        public static Guid ExtensionId => ExtensionGuid;

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public VivotekExtension()
        {
            // The instance id is set to the same value ExtensionId exposes, so the two always
            // agree.
            OmnicastGuid = ExtensionGuid;
        }
        #endregion

        /// <summary>
        /// Returns the current Extension type as an OmnicastExtensionType
        /// </summary>
        public override OmnicastExtensionType ExtensionType => OmnicastExtensionType.Vivotek;

        public override string ToOmnicastXml(uint indentLevel, uint indentSpaces)
        {
            // Empty or unreadable SpecificSettings gives the defaults, for example a timeout of 10
            // and a unicast period of 1 Seconds.
            var xml = XmlVivotekExtensionConfiguration.Deserialize(SpecificSettings);

            var sb = new System.Text.StringBuilder();
            var obw = new OmniPersistenceXmlWriter(sb, indentLevel, indentSpaces);

            obw.AddValue("DiscoveryUnicastTimeout", xml.UnicastPeriod.ToString(), 0);
            // The enum name is written, for example "Seconds", not its number.
            obw.AddValue("DiscoveryUnicastTimeoutUnit", xml.UnicastPeriodUnit.ToString(), 0);
            obw.AddValue("Password", xml.DefaultPassword, 1); // don't save passwords in the system's settings file
            obw.AddValue("Username", xml.DefaultUsername, 1); // don't save usernames in the system's settings file

            // Written as 0 whatever the settings hold.
            obw.AddValue("DiscoveryPort", "0", 0);

            // One value feeds all three timeouts. With the default, each one gets 10.
            obw.AddValue("Timeout1", xml.TransactionTimeout.ToString(), 0);
            obw.AddValue("Timeout2", xml.TransactionTimeout.ToString(), 0);
            obw.AddValue("Timeout3", xml.TransactionTimeout.ToString(), 0);

            // The base output is appended after the values above.
            sb.Append(base.ToOmnicastXml(indentLevel, indentSpaces));

            return sb.ToString();
        }

        /// <summary>
        /// Omnicast Extension Guid.
        /// </summary>
        private static readonly Guid ExtensionGuid = new Guid("{E3ECFACD-446E-4280-8103-C8126CE47DFF}");

    }
}
