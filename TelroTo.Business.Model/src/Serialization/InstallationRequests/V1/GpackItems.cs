/*
 * Items array wrapper; elements may be GpackItem or GenericItem, and a null list is omitted rather
 * than written as nil.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.InstallationRequests.V1
{
	public class GpackItems
	{
		[XmlArray(ElementName = "Items", IsNullable = false)]
		[XmlArrayItem(Type = typeof(GpackItem))]
		[XmlArrayItem(Type = typeof(GenericItem))]
		public List<GpackItem> Items { get; set; }
	}
}
