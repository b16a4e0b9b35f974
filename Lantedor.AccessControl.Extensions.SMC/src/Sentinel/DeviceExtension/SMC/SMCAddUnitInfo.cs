/*
 * Carries the parameters for adding an SMC unit. The base AddUnitInfo gets the address as text,
 * port 443 and type value 8, which is the same ExtensionType the SMC descriptors report. The
 * credentials, request base URL and proxy choice are data members, so they travel with the object
 * when it is serialized.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System.Net;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Routables.Actions.Unit;

    /// <summary>
    /// SMC AddUnitInfo
    /// </summary>
    [DataContract]
    public class SMCAddUnitInfo : AddUnitInfo
    {
        private const int HARDCODED_PORT = 443;

        public override Privilege RequiredPrivilege
        {
            get
            {
                return Privilege.AddAccessControlUnits;
            }
        }

        /// <summary>
        /// ip must not be null, because its ToString result goes to the base constructor. The port
        /// is always the fixed 443, whatever RequestBase contains.
        /// </summary>
        public SMCAddUnitInfo(IPAddress ip, string sUsername, string sPassword, string requestBase, bool bypassWebProxy) :
            base(ip.ToString(), HARDCODED_PORT, 8)
        {
            Username = sUsername;
            Password = sPassword;
            RequestBase = requestBase;
            BypassWebProxy = bypassWebProxy;
        }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public string RequestBase { get; set; }

        [DataMember]
        public bool BypassWebProxy { get; set; }
    }
}
