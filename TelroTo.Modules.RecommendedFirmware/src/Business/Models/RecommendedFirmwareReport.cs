using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace TelroTo.Modules.RecommendedFirmware.Business.Models
{
    /// <summary>
    /// Timeouts in milliseconds. Only the two schedule bounds can be set; the others are fixed.
    /// </summary>
    public class RecommendedFirmwareSettings
    {
        #region Internal Timeout Constants

        /// <summary>
        /// 3,600,000 ms, so 6 hours is 21,600,000 and 12 hours is 43,200,000, well within int
        /// range.
        /// </summary>
        private const int Hour = 1000 * 60 * 60;

        private const int InternalMinScheduleUpdateTimeoutMilliseconds = Hour * 6; // 6 hr
        private const int InternalMaxScheduleUpdateTimeoutMilliseconds = Hour * 12; // 12 hr
        private const int InternalSignalrDebouncerTimeoutMilliseconds = 1000 * 30; // 30 seconds
        private const int InternalUpdateRecommendedFirmwareReportThrottlerTimeoutMilliseconds = 1000 * 60 * 15; // 15 minutes
        private const int InternalUpdateRecommendedFirmwareReportTimeBeforeActionMilliseconds = 1000 * 30; // 30 seconds

        #endregion

        public int SignalrDebounceTimeout => InternalSignalrDebouncerTimeoutMilliseconds;

        /// <summary>
        /// Get or set the minimum timeout value to disable the update function for a scheduled report in milliseconds. 
        /// </summary>
        public int MinScheduleUpdateTimeout { get; set; } = InternalMinScheduleUpdateTimeoutMilliseconds;

        /// <summary>
        /// Get or set the maximum timeout value to disable the update function for a scheduled report in milliseconds.
        /// </summary>
        public int MaxScheduleUpdateTimeout { get; set; } = InternalMaxScheduleUpdateTimeoutMilliseconds;

        public int UpdateRecommendedFirmwareReportThrottlerTimeout => InternalUpdateRecommendedFirmwareReportThrottlerTimeoutMilliseconds;

        public int UpdateRecommendedFirmwareReportTimeBeforeAction => InternalUpdateRecommendedFirmwareReportTimeBeforeActionMilliseconds;
    }

    /// <summary>
    /// RecommendedFirmwareReport is an aggregate of the firmware and platform recommendations for the units,
    /// along with its expiration and last update timestamps.
    /// </summary>
    public class RecommendedFirmwareReport
    {
        [ExcludeFromCodeCoverage]
        public DateTime? ExpirationTimestamp { get; set; }

        [ExcludeFromCodeCoverage]
        public DateTime LastUpdateTimestamp { get; set; }

        // The language used when recommendations in the requested language don't exist
        [ExcludeFromCodeCoverage]
        public string FallbackLanguage { get; set; }

        [ExcludeFromCodeCoverage]
        public string ServiceBaseUrl { get; set; }

        [ExcludeFromCodeCoverage]
        public List<RecommendedFirmware> RecommendedFirmwares { get; set; } = new List<RecommendedFirmware>();

        [ExcludeFromCodeCoverage]
        public List<RecommendedPlatform> RecommendedPlatforms { get; set; } = new List<RecommendedPlatform>();

        /// <summary>
        /// A report with no expiration counts as expired, so it is refreshed.
        /// </summary>
        public bool IsExpired()
        {
            // UtcNow is compared with the stored timestamp as it stands, so ExpirationTimestamp is
            // expected to be in UTC.
            return ExpirationTimestamp == null || DateTime.UtcNow > ExpirationTimestamp;
        }
    }
}
