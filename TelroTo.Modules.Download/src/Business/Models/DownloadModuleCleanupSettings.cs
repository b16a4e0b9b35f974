/*
 * Defaults for download request cleanup: a 20-to-24-hour schedule window in milliseconds and day
 * limits of 60 for ordinary requests and 30 for proxy requests, all settable.
 */
namespace TelroTo.Modules.Download.Business.Models
{
    public class DownloadModuleCleanupSettings
    {
        /// <summary>
        /// At 3,600,000 ms per hour, the window runs from 72,000,000 to 86,400,000 ms.
        /// </summary>
        private const int Hour = 3600000;

        private const int InternalMinScheduleCleanupTimeoutMilliseconds = 20 * Hour;
        private const int InternalMaxScheduleCleanupTimeoutMilliseconds = 24 * Hour;

        private const int InternalDownloadRequestExpiryDays = 60;
        private const int InternalProxyDownloadRequestExpiryDays = 30;

        public int MinScheduleCleanupTimeout { get; set; } = InternalMinScheduleCleanupTimeoutMilliseconds;
        public int MaxScheduleCleanupTimeout { get; set; } = InternalMaxScheduleCleanupTimeoutMilliseconds;
        public int DownloadRequestExpiryDays { get; set; } = InternalDownloadRequestExpiryDays;
        public int ProxyDownloadRequestExpiryDays { get; set; } = InternalProxyDownloadRequestExpiryDays;
    }
}
