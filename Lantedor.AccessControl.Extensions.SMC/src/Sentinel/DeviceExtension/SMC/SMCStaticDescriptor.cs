/*
 * Supplies the metadata and helpers shared by concrete SMC device descriptors. These are the
 * extension type, names, default config, the discovery and manual-enrollment UI types, the TCP-cut
 * policy, add-unit info for an address, and the mapping from SMC error codes to localized
 * messages. The metadata properties are marked XmlIgnore, so XmlSerializer leaves them out when a
 * derived descriptor is serialized.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Net;
    using System.Xml.Serialization;
    using Lantedor.Sentinel.Common;
    using Lantedor.Sentinel.Common.Config.Enumerations;
    using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
    using Lantedor.Sentinel.DeviceExtension.SMC.Workflows;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Routables.Actions.Unit;
    using Lantedor.AccessControl.Extensions.SMC.UI;

    /// <summary>
    /// Static SMC Device descriptor
    /// </summary>
    public abstract class SMCStaticDescriptor
    {
        /// <summary>
        /// Value 8 matches the type passed to the SMCAddUnitInfo base and the ExtensionType of
        /// SMCManualEnrollmentInfo.
        /// </summary>
        [XmlIgnore]
        public byte ExtensionType => 8;

        /// <summary>
        /// The manufacturer name
        /// </summary>
        [XmlIgnore]
        public string Manufacturer => "Lantedor";

        [XmlIgnore]
        public string ExtensionName => "Synergis";

        /// <summary>
        /// The class is abstract, so GetType() gives the concrete subclass, and its full name goes
        /// into a new config object on each read.
        /// </summary>
        [XmlIgnore]
        public IExtensionConfig DefaultConfig => new SMCExtensionConfig(GetType().FullName);

        [XmlIgnore]
        public string DHCPNameResolution => string.Empty;

        [XmlIgnore]
        public Color TransparentImageColor => Color.White;

        [XmlIgnore]
        public Image Image => null;

        [XmlIgnore]
        public Type TypeDiscovery => typeof(SMCDiscovery);

        [XmlIgnore]
        public Type TypeManualEnrollmentUI => typeof(SMCManualEnrollment);

        /// <summary>
        /// Each of these two checks tests only its own flag, so a value with both flags set makes
        /// both return true.
        /// </summary>
        public bool ShouldCutTcpConnectionsWhenConnecting(CutTcpConnections cutTcpConnections)
        {
            return cutTcpConnections.HasFlag(CutTcpConnections.CutTcpConnectionsWhenConnecting);
        }

        public bool ShouldCutTcpConnectionsWhenDisconnecting(CutTcpConnections cutTcpConnections)
        {
            return cutTcpConnections.HasFlag(CutTcpConnections.CutTcpConnectionsWhenDisconnecting);
        }

        public AddUnitInfo GetAddUnitInfo(IPAddress ip, string username, string password)
        {
            string ipString = ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6 ? $"[{ip}]" : ip.ToString();
            string requestBase = $"https://{ipString}/";

            return new SMCAddUnitInfo(ip, username, password, requestBase, false);
        }

        /// <summary>
        /// Maps a known SMCErrorCodes value to its localized message. Any other code, including one
        /// not defined in the enum, yields an empty string.
        /// </summary>
        public string GetDeviceSpecificErrorCode(int nErrorCode)
        {
            var errorMessage = string.Empty;
            switch ((SMCDescriptor.SMCErrorCodes)nErrorCode)
            {
                case SMCDescriptor.SMCErrorCodes.SMC_ERROR_UNSPECIFIED:
                    errorMessage = TLanguage.GetString(1770);
                    break;

                case SMCDescriptor.SMCErrorCodes.SMC_ERROR_ALREADYCONNECTED:
                    errorMessage = TLanguage.GetString(1771);
                    break;

                case SMCDescriptor.SMCErrorCodes.SMC_ERROR_INVALIDPARAMS:
                    errorMessage = TLanguage.GetString(1772);
                    break;

                case SMCDescriptor.SMCErrorCodes.SMC_ERROR_UNABLETOCONNECT:
                    errorMessage = TLanguage.GetString(1773);
                    break;

                case SMCDescriptor.SMCErrorCodes.SMC_ERROR_DHCP_BUT_CANNOT_DISCOVER:
                    errorMessage = TLanguage.GetString(11518);
                    break;

                case SMCDescriptor.SMCErrorCodes.SMC_ERROR_DEFAULT_PASSWORD_REFUSED:
                    errorMessage = TLanguage.GetString(15211);
                    break;

                case SMCDescriptor.SMCErrorCodes.SMC_ERROR_LOGINFAILURE:
                    errorMessage = TLanguage.GetString(7322);
                    break;
            }

            return errorMessage;
        }

        /// <summary>
        /// Every antipassback setting is accepted. The message list is null rather than empty, so
        /// callers must handle null.
        /// </summary>
        public Tuple<bool, IEnumerable<string>> ValidateAntipassbackConfiguration(AntipassbackMode antipassbackMode, bool strict, int timeout)
        {
            return new Tuple<bool, IEnumerable<string>>(true, null);
        }
    }
}
