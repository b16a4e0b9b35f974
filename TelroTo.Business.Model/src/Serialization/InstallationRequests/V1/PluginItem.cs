/*
 * Gpack item with no extra fields; both constructors defer to GpackItem.
 */
using System.Xml.Linq;

namespace TelroTo.Business.Model.Serialization.InstallationRequests.V1
{
	public class PluginItem : GpackItem
	{
		public PluginItem()
		{
		}

		public PluginItem(XElement xElement) : base(xElement)
		{
		}
	}
}
