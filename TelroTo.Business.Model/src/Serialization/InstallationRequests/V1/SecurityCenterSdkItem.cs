/*
 * Gpack item with no extra fields; parsing is left entirely to GpackItem's constructors.
 */
using System.Xml.Linq;

namespace TelroTo.Business.Model.Serialization.InstallationRequests.V1
{
	public class SecurityCenterSdkItem : GpackItem
	{
		public SecurityCenterSdkItem()
		{
		}

		public SecurityCenterSdkItem(XElement xElement) : base(xElement)
		{
		}
	}
}
