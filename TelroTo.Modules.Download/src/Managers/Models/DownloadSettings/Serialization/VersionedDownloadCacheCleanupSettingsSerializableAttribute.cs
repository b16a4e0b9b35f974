/*
 * Marker attribute that tags cache cleanup settings XML models with a schema version.
 */
using TelroTo.Common.Xml.Serializers.Attributes;

namespace TelroTo.Modules.Download.Managers.Models.DownloadSettings.Serialization
{
    public class VersionedDownloadCacheCleanupSettingsSerializableAttribute : VersionedSerializableAttribute
    {
    }
}
