/*
 * Inventory report timing in milliseconds. Each public property starts at a private constant and
 * can be overwritten per instance.
 */
namespace TelroTo.Modules.SystemReporting.Business.Models
{
    public class InventoryReportSettings
    {
        private const int Hour = 60 * 60 * 1000;

        private const int InternalMinScheduleSendReportTimeoutMilliseconds = 6 * Hour;
        private const int InternalMaxScheduleSendReportTimeoutMilliseconds = 12 * Hour;
        private const int InternalSendInventoryReportMessageThrottlerTimeoutMilliseconds = 15 * 60 * 1000;
        /// <summary>
        /// 1.5 minutes: 60,000 + 30,000 = 90,000 ms.
        /// </summary>
        private const int InternalSendInventoryReportThrottlerTimeBeforeActionMilliseconds = 1 * 60 * 1000 + 30 * 1000;

        public int MinScheduleSendReportTimeout { get; set; } = InternalMinScheduleSendReportTimeoutMilliseconds;

        public int MaxScheduleSendReportTimeout { get; set; } = InternalMaxScheduleSendReportTimeoutMilliseconds;

        public int SendReportThrottlerTimeout { get; set; } = InternalSendInventoryReportMessageThrottlerTimeoutMilliseconds;

        public int SendReportThrottlerTimeBeforeAction { get; set; } = InternalSendInventoryReportThrottlerTimeBeforeActionMilliseconds;
    }
}
