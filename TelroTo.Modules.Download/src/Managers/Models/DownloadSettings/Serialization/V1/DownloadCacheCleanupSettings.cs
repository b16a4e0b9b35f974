/*
 * Version 1 XML model of the cache cleanup settings: a minimum and a maximum cleanup timeout, plus
 * one expiry value for each download category. Every field is a nullable int, so an element
 * missing from the file stays null rather than being read as zero.
 */
using TelroTo.Common.Xml.Serializers.Attributes;
using TelroTo.Modules.Download.Managers.Models.DownloadSettings.Serialization;

namespace TelroTo.Modules.Download.Managers.Models.DownloadSettings.Serialization.V1
{
    [VersionedDownloadCacheCleanupSettingsSerializable(Version = 1)]
    public class DownloadCacheCleanupSettings
    {
        public int? MinScheduleCleanupTimeout { get; set; }
        public int? MaxScheduleCleanupTimeout { get; set; }
        public int? UnknownDownloadsExpiryDays { get; set; }
        public int? MandatoryDownloadsExpiryDays { get; set; }
        public int? SecurityCenterDownloadsExpiryDays { get; set; }
        public int? SecurityCenterProductsDownloadsExpiryDays { get; set; }
        public int? WindowsDownloadsExpiryDays { get; set; }
        public int? FirmwareDownloadsExpiryDays { get; set; }
        public int? TempDownloadsExpiryDays { get; set; }
    }
}
