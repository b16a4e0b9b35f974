/*
 * Version 1 XML model of the module cleanup settings: a cleanup timeout range and expiry values
 * for download requests and proxy download requests, all nullable ints.
 */
using TelroTo.Common.Xml.Serializers.Attributes;

namespace TelroTo.Modules.Download.Managers.Models.DownloadSettings.Serialization.V1
{
    [VersionedDownloadModuleCleanupSettingsSerializable(Version = 1)]
    public class DownloadModuleCleanupSettings
    {
        public int? MinScheduleCleanupTimeout { get; set; }
        public int? MaxScheduleCleanupTimeout { get; set; }
        public int? DownloadRequestExpiryDays { get; set; }
        public int? ProxyDownloadRequestExpiryDays { get; set; }
    }
}
