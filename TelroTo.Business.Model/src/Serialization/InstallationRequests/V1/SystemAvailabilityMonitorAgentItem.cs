/*
 * Gpack item with no extra fields of its own; both constructors defer entirely to GpackItem.
 */
using System.Xml.Linq;

namespace TelroTo.Business.Model.Serialization.InstallationRequests.V1
{
	public class SystemAvailabilityMonitorAgentItem : GpackItem
	{
		public SystemAvailabilityMonitorAgentItem()
		{
		}

		public SystemAvailabilityMonitorAgentItem(XElement xElement) : base(xElement)
		{
		}
	}
}
