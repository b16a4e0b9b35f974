/*
 * Marker attribute carrying the format version for installation request root types.
 */
using TelroTo.Common.Xml.Serializers.Attributes;

namespace TelroTo.Business.Model.Serialization.InstallationRequests
{
	public class VersionedInstallationRequestsSerializableAttribute : VersionedSerializableAttribute
	{
	}
}
