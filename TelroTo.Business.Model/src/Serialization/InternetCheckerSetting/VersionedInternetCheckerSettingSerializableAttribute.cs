/*
 * Marker attribute carrying the format version for internet checker settings types.
 */
using TelroTo.Common.Xml.Serializers.Attributes;

namespace TelroTo.Business.Model.Serialization.InternetCheckerSetting
{
	public class VersionedInternetCheckerSettingSerializableAttribute : VersionedSerializableAttribute
	{
	}
}
