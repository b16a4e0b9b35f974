/*
 * Marker attribute that tags download list XML models with a schema version.
 */
using TelroTo.Common.Xml.Serializers.Attributes;

namespace TelroTo.Modules.Download.Managers.Models.Download.Serialization
{
    internal class VersionedDownloadListSerializableAttribute : VersionedSerializableAttribute
    {
    }
}
