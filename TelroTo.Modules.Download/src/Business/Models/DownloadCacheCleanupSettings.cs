/*
 * Default limits for download cache cleanup: day counts for each kind of download and a cleanup
 * schedule window in milliseconds. Each public property starts from its private constant and can
 * be overwritten, so an instance that is never set keeps these defaults.
 */
using TelroTo.Common.Logging;

namespace TelroTo.Modules.Download.Business.Models
{
    public class DownloadCacheCleanupSettings
    {
        /// <summary>
        /// One hour in milliseconds: 60 × 60 × 1000.
        /// </summary>
        private const int Hour = 3600000;

        /// <summary>
        /// 20 hours is 72,000,000 ms and 24 hours is 86,400,000 ms, both within int range.
        /// </summary>
        private const int InternalMinScheduleCleanupTimeoutMilliseconds = 20 * Hour;
        private const int InternalMaxScheduleCleanupTimeoutMilliseconds = 24 * Hour;

        private const int InternalUnknownDownloadsExpiryDays = 60;
        private const int InternalMandatoryDownloadsExpiryDays = 15;
        private const int InternalSecurityCenterDownloadsExpiryDays = 30;
        private const int InternalSecurityCenterProductsDownloadsExpiryDays = 30;
        private const int InternalWindowsDownloadsExpiryDays = 30;
        private const int InternalFirmwareDownloadsExpiryDays = 7;
        private const int InternalTempDownloadsExpiryDays = 7;

        /// <summary>
        /// Unlike the day properties below, these two are in milliseconds.
        /// </summary>
        public int MinScheduleCleanupTimeout { get; set; } = InternalMinScheduleCleanupTimeoutMilliseconds;
        public int MaxScheduleCleanupTimeout { get; set; } = InternalMaxScheduleCleanupTimeoutMilliseconds;
        public int UnknownDownloadsExpiryDays { get; set; } = InternalUnknownDownloadsExpiryDays;
        public int MandatoryDownloadsExpiryDays { get; set; } = InternalMandatoryDownloadsExpiryDays;
        public int SecurityCenterDownloadsExpiryDays { get; set; } = InternalSecurityCenterDownloadsExpiryDays;
        public int SecurityCenterProductsDownloadsExpiryDays { get; set; } = InternalSecurityCenterProductsDownloadsExpiryDays;
        public int WindowsDownloadsExpiryDays { get; set; } = InternalWindowsDownloadsExpiryDays;
        /// <summary>
        /// Firmware and temp files expire soonest, after 7 days, and unknown files last, after 60.
        /// </summary>
        public int FirmwareDownloadsExpiryDays { get; set; } = InternalFirmwareDownloadsExpiryDays;
        public int TempDownloadsExpiryDays { get; set; } = InternalTempDownloadsExpiryDays;

    }
}
