/*
 * Gpack item with no extra fields; both constructors just defer to GpackItem.
 */
using System.Xml.Linq;

namespace TelroTo.Business.Model.Serialization.InstallationRequests.V1
{
	public class MobileItem : GpackItem
	{
		public MobileItem()
		{
		}

		public MobileItem(XElement xElement) : base(xElement)
		{
		}
	}
}
