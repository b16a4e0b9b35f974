/*
 * Serializable request to add a unit by IP address. It carries the credentials, request base and
 * proxy-bypass flag as data members next to what the base AddUnitInfo holds, and requires the
 * privilege to add access control units.
 */
using System.Runtime.Serialization;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Routables.Actions.Unit;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    [DataContract]
    public class SMCAddUnitInfo : AddUnitInfo
    {
        /// <summary>
        /// Every unit built by the address constructor gets this port, and no parameter overrides
        /// it.
        /// </summary>
        private const int HARDCODED_PORT = 443;

        public SMCAddUnitInfo()
        {
        }

        /// <summary>A unit at <paramref name="ip"/>, reached on port 443, of extension type 8 (SMC).</summary>
        public SMCAddUnitInfo(System.Net.IPAddress ip, string sUsername, string sPassword, string requestBase, bool bypassWebProxy)
            : base(ip.ToString(), HARDCODED_PORT, 8)
        {
            Username = sUsername;
            Password = sPassword;
            RequestBase = requestBase;
            BypassWebProxy = bypassWebProxy;
        }

		[DataMember]
        public string Password {get; set;}

        [DataMember]
        public string Username {get; set;}

        [DataMember]
        public string RequestBase{get; set;}

        [DataMember]
        public bool BypassWebProxy { get; set; }

		/// <summary>
		/// Callers must hold AddAccessControlUnits for this request, whatever the unit data says.
		/// </summary>
		public override Privilege RequiredPrivilege
		{
			get { return Privilege.AddAccessControlUnits; }
		}
    }
}
