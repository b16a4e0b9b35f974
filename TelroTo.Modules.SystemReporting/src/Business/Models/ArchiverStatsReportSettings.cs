/*
 * Timing settings for the archiver stats report, all in milliseconds. Each public property starts
 * at a private constant and can be overwritten per instance.
 */
namespace TelroTo.Modules.SystemReporting.Business.Models
{
    public class ArchiverStatsReportSettings
    {
        /// <summary>
        /// One hour in milliseconds: 60 * 60 * 1000 = 3,600,000.
        /// </summary>
        private const int Hour = 60 * 60 * 1000;

        /// <summary>
        /// 6 * 3,600,000 = 21,600,000 ms, and the maximum below is 12 h = 43,200,000 ms.
        /// </summary>
        private const int InternalMinScheduleSendReportTimeoutMilliseconds = 6 * Hour;
        private const int InternalMaxScheduleSendReportTimeoutMilliseconds = 12 * Hour;
        private const int InternalSendArchiverStatsReportMessageThrottlerTimeoutMilliseconds = 15 * 60 * 1000;
        /// <summary>
        /// 4.5 minutes: 240,000 + 30,000 = 270,000 ms.
        /// </summary>
        private const int InternalSendArchiverStatsReportThrottlerTimeBeforeActionMilliseconds = 4 * 60 * 1000 + 30 * 1000;

        public int MinScheduleSendReportTimeout { get; set; } = InternalMinScheduleSendReportTimeoutMilliseconds;

        public int MaxScheduleSendReportTimeout { get; set; } = InternalMaxScheduleSendReportTimeoutMilliseconds;

        public int SendReportThrottlerTimeout { get; set; } = InternalSendArchiverStatsReportMessageThrottlerTimeoutMilliseconds;

        public int SendReportThrottlerTimeBeforeAction { get; set; } = InternalSendArchiverStatsReportThrottlerTimeBeforeActionMilliseconds;
    }
}
