/*
 * Marker attribute that tags download request list XML models with a schema version.
 */
using TelroTo.Common.Xml.Serializers.Attributes;

namespace TelroTo.Modules.Download.Managers.Models.DownloadRequest.Serialization
{
    public class VersionedDownloadRequestListSerializableAttribute : VersionedSerializableAttribute
    {
    }
}
