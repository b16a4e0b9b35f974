/*
 * Machine report timing in milliseconds. The schedule bounds can be set, while the two throttler
 * values are read-only constants.
 */
namespace TelroTo.Modules.SystemReporting.Business.Models
{
    public class MachineReportSettings
    {
        private const int Hour = 60 * 60 * 1000;

        private const int InternalMinScheduleSendReportTimeoutMilliseconds = 6 * Hour;
        private const int InternalMaxScheduleSendReportTimeoutMilliseconds = 12 * Hour;
        private const int InternalSendMachineReportMessageThrottlerTimeoutMilliseconds = 15 * 60 * 1000;
        /// <summary>
        /// 2.5 minutes: 120,000 + 30,000 = 150,000 ms.
        /// </summary>
        private const int InternalSendMachineReportThrottlerTimeBeforeActionMilliseconds = 2 * 60 * 1000 + 30 * 1000;

        public int MinScheduleSendReportTimeout { get; set; } = InternalMinScheduleSendReportTimeoutMilliseconds;

        public int MaxScheduleSendReportTimeout { get; set; } = InternalMaxScheduleSendReportTimeoutMilliseconds;

        /// <summary>
        /// This property has no setter, so every instance returns 900,000 ms (15 minutes).
        /// </summary>
        public int SendMachineReportMessageThrottlerTimeout => InternalSendMachineReportMessageThrottlerTimeoutMilliseconds;

        public int SendMachineReportThrottlerTimeBeforeAction => InternalSendMachineReportThrottlerTimeBeforeActionMilliseconds;
    }
}
