/*
 * Marker attribute tagging alert list types with their format version, as V1 uses Version 1.
 */
using TelroTo.Common.Xml.Serializers.Attributes;

namespace TelroTo.Business.Model.Serialization.CompatibilityAlertList
{
	public class VersionedCompatibilityAlertListSerializableAttribute : VersionedSerializableAttribute
	{
	}
}
