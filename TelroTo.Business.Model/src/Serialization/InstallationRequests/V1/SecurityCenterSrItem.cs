/*
 * Gpack item adding RequiredDotNetVersion, which the XElement constructor does not read, so it
 * stays 0 there.
 */
using System.Xml.Linq;

namespace TelroTo.Business.Model.Serialization.InstallationRequests.V1
{
	public class SecurityCenterSrItem : GpackItem
	{
		public int RequiredDotNetVersion { get; set; }

		public SecurityCenterSrItem()
		{
		}

		public SecurityCenterSrItem(XElement xElement) : base(xElement)
		{
		}
	}
}
