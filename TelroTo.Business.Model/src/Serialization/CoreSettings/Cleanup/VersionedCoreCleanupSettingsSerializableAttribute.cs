/*
 * Marker attribute carrying the format version for cleanup settings types.
 */
using TelroTo.Common.Xml.Serializers.Attributes;

namespace TelroTo.Business.Model.Serialization.CoreSettings.Cleanup
{
	public class VersionedCoreCleanupSettingsSerializableAttribute : VersionedSerializableAttribute
	{
	}
}
