/*
 * Diagnostic report timing in milliseconds. The two schedule bounds can be set, but the two
 * throttler values are read-only and always return their constants.
 */
namespace TelroTo.Modules.SystemReporting.Business.Models
{
    public class DiagnosticReportSettings
    {
        private const int Hour = 60 * 60 * 1000;

        private const int InternalMinScheduleSendReportTimeoutMilliseconds = 6 * Hour;
        private const int InternalMaxScheduleSendReportTimeoutMilliseconds = 12 * Hour;
        private const int InternalSendDiagnosticReportMessageThrottlerTimeoutMilliseconds = 15 * 60 * 1000;
        /// <summary>
        /// 3.5 minutes: 180,000 + 30,000 = 210,000 ms.
        /// </summary>
        private const int InternalSendDiagnosticReportThrottlerTimeBeforeActionMilliseconds = 3 * 60 * 1000 + 30 * 1000;
        
        public int MinScheduleSendReportTimeout { get; set; } = InternalMinScheduleSendReportTimeoutMilliseconds;

        public int MaxScheduleSendReportTimeout { get; set; } = InternalMaxScheduleSendReportTimeoutMilliseconds;

        /// <summary>
        /// This property has no setter, unlike SendReportThrottlerTimeout in the archiver and
        /// inventory settings, so it cannot be changed per instance.
        /// </summary>
        public int SendDiagnosticReportMessageThrottlerTimeout => InternalSendDiagnosticReportMessageThrottlerTimeoutMilliseconds;

        public int SendDiagnosticReportThrottlerTimeBeforeAction => InternalSendDiagnosticReportThrottlerTimeBeforeActionMilliseconds;
    }
}
