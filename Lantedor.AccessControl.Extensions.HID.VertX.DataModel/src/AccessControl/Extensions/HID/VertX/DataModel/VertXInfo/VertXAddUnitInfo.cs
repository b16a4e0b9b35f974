/*
 * Packages what is needed to add a VertX unit. The endpoint's address text and port, plus a fixed
 * byte 3, go to the AddUnitInfo base. The MAC address, credentials, shared seed, translated host
 * IP and secure-mode flag become data-contract members, set once in the constructor.
 */
using System.Runtime.Serialization;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Routables.Actions.Unit;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.VertXInfo
{
    [DataContract]
    public class VertXAddUnitInfo : AddUnitInfo
    {
        /// <summary>
        /// Adding a unit with this info requires the AddAccessControlUnits privilege.
        /// </summary>
        public override Privilege RequiredPrivilege
        {
            get { return Privilege.AddAccessControlUnits; }
        }

        [DataMember]
        public string MacAddress { get; private set; }

        [DataMember]
        public string Password { get; private set; }

        [DataMember]
        public string SharedSeed { get; private set; }

        [DataMember]
        public string TranslatedHostIP { get; private set; }

        [DataMember]
        public string Username { get; private set; }

        [DataMember]
        public bool SecureMode { get; private set; }

        /// <summary>
        /// oIPEndPoint must not be null, because its Address and Port are read in the base call.
        /// </summary>
        public VertXAddUnitInfo(System.Net.IPEndPoint oIPEndPoint, string sMacAddress, string sUsername, string sPassword, string sSharedSeed, string sTranslatedHostIP, bool secureMode)
            : base(oIPEndPoint.Address.ToString(), oIPEndPoint.Port, (byte)3)
        {
            MacAddress = sMacAddress;
            Username = sUsername;
            Password = sPassword;
            SharedSeed = sSharedSeed;
            TranslatedHostIP = sTranslatedHostIP;
            SecureMode = secureMode;
        }
    }
}
