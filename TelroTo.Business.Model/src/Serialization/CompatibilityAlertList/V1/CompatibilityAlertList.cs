/*
 * Version 1 XML shape of the alert list: the root element is CompatibilityAlertList, and alerts
 * sit under an Items element that is omitted when null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.CompatibilityAlertList.V1
{
	[XmlRoot("CompatibilityAlertList")]
	[VersionedCompatibilityAlertListSerializable(Version = 1)]
	public class CompatibilityAlertList
	{
		[XmlArray(ElementName = "Items", IsNullable = false)]
		[XmlArrayItem(Type = typeof(CompatibilityAlert))]
		public List<CompatibilityAlert> Items { get; set; }
	}
}
