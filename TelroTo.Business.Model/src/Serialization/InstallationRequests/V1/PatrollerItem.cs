/*
 * Gpack item with no extra fields; both constructors defer to GpackItem.
 */
using System.Xml.Linq;

namespace TelroTo.Business.Model.Serialization.InstallationRequests.V1
{
	public class PatrollerItem : GpackItem
	{
		public PatrollerItem()
		{
		}

		public PatrollerItem(XElement xElement) : base(xElement)
		{
		}
	}
}
