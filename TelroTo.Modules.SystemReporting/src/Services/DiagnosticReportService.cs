/*
 * Schedules and sends a diagnostic report, both on a randomized one-shot timer and on request
 * through a throttler. OnLoad builds the timer and the Throttler from the diagnostic report
 * settings, then asks the report business to refresh its diagnostic endpoint setting. The timer
 * callback and the throttled action both end in SendDiagnosticReportAndResetTimer. It sends the
 * report only if the report business says one is needed, submits online logs, and re-arms the
 * timer with a new random delay in a finally block. Unlike the archiver stats path, no GUS type,
 * version or collection policy check controls the send.
 */
using TelroTo.Common;
using TelroTo.Common.Logging;
using TelroTo.Modules.Core.Services;
using System;
using TelroTo.Common.Helpers;
using TelroTo.Modules.EventHandlers;
using TelroTo.Modules.SystemReporting.Business;
using TelroTo.Modules.SystemReporting.Business.Models;
using Resources = TelroTo.Common.Resources.CommonResources;

namespace TelroTo.Modules.SystemReporting.Services
{
    public class DiagnosticReportService : Service, IDiagnosticReportService
    {
        #region Service
        public override String Name { get { return "DiagnosticReportService"; } }
        #endregion

        #region Fields
        private readonly IReportBusiness _reportBusiness;
        private readonly IOnlineLoggerService _onlineLoggerService;
        private readonly ISystemReportingSettingsBusiness _systemReportingSettingsBusiness;
        /// <summary>
        /// Shared source for each randomized reschedule delay.
        /// </summary>
        private readonly Random _random;
        /// <summary>
        /// Assigned in OnLoad, so SendDiagnosticsReport needs OnLoad to have run.
        /// </summary>
        private Throttler _throttleSendReportMessage;
        private ITimerHelper _diagnosticReportTimerHelper;
        #endregion

        #region (Ctor)
        public DiagnosticReportService(ILogHelperFactory logHelperFactory,
            IReportBusiness reportBusiness,
            IOnlineLoggerService onlineLoggerService,
            ISystemReportingSettingsBusiness systemReportingSettingsBusiness,
            IPublisher publisher) : base(logHelperFactory, publisher)
        {
            _reportBusiness = reportBusiness;
            _onlineLoggerService = onlineLoggerService;
            _systemReportingSettingsBusiness = systemReportingSettingsBusiness;
            _random = new Random();
        }
        #endregion

        #region Module
        protected override void OnInitialize()
        {
        }

        protected override void OnLoad()
        {
            // Read once for the throttler values; the schedule delay re-reads settings at each
            // reschedule.
            var settings = _systemReportingSettingsBusiness.GetDiagnosticReportSettings();

            //Load the timer
            var scheduleSendReportTimeout = GetDiagnosticScheduleSendReportTimeout();

            var sendReportMessageThrottlerTimeout = settings.SendDiagnosticReportMessageThrottlerTimeout;
            var sendReportThrottlerTimeBeforeAction = settings.SendDiagnosticReportThrottlerTimeBeforeAction;

            // Period -1 keeps the timer one-shot; SendDiagnosticReportAndResetTimer re-arms it
            // after each run.
            _diagnosticReportTimerHelper = new TimerHelper(OnDiagnosticReportTimerElapsed, null, scheduleSendReportTimeout, -1);
            _throttleSendReportMessage = new Throttler(false, SendDiagnosticReportThrottled, sendReportMessageThrottlerTimeout, sendReportThrottlerTimeBeforeAction);

            //Refresh SystemReportEndpoint Diagnostic setting
            RefreshSystemReportEndpointDiagnostic();
        }

        protected override void OnUnload()
        {
            _diagnosticReportTimerHelper?.Dispose();
        }
        #endregion

        #region EventHandler
        public override void OnMessageReceived(Object sender, MessageEventArgs args) { }

        public void SendDiagnosticsReport()
        {
            // Goes through the throttler; the actual send runs when the throttler invokes
            // SendDiagnosticReportThrottled.
            _throttleSendReportMessage.Trigger();
        }
        #endregion

        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                _diagnosticReportTimerHelper?.Dispose();
            }
        }

        #region Timer Elapsed
        /// <summary>
        /// Internal rather than private, so code in the same assembly can start a timed run
        /// directly.
        /// </summary>
        internal void OnDiagnosticReportTimerElapsed(Object state)
        {
            SendDiagnosticReportAndResetTimer();
        }

        private void SendDiagnosticReportThrottled()
        {
            // A throttled send also resets the timer, pushing the next scheduled send back by a
            // fresh random delay.
            SendDiagnosticReportAndResetTimer();
        }

        private void SendDiagnosticReportAndResetTimer()
        {
            try
            {
                // SendDiagnosticReport catches its own exceptions, so this catch mainly sees
                // failures from SubmitLogs.
                SendDiagnosticReport();

                _onlineLoggerService.SubmitLogs();
            }
            catch (Exception exc)
            {
                Logger.TraceError(exc, Resources.STE_DIAGNOSTIC_REPORT_ERROR_TIMER_ELAPSED);
            }
            finally
            {
                //Set next execution time depending on settings
                var scheduleSendReportTimeout = GetDiagnosticScheduleSendReportTimeout();
                // In finally so the one-shot timer is re-armed even after an exception; otherwise
                // scheduled reports would stop.
                _diagnosticReportTimerHelper.Change(scheduleSendReportTimeout, -1);
            }
        }

        #endregion

        #region Work
        private void SendDiagnosticReport()
        {
            try
            {
                Logger.TraceInformation(Resources.STE_BEFORE_IS_DIAGNOSTIC_REPORT_NEEDED);
                if (IsDiagnosticReportNeeded())
                {
                    SubmitDiagnosticReport();
                }
                Logger.TraceInformation(Resources.STE_CHECK_FOR_DIAGNOSTIC_REPORT_FINISHED);
            }
            catch (Exception e)
            {
                Logger.TraceError(e, Resources.STE_LOG_ERROR_DIAGNOSTIC_REPORT);
                // The error goes to the local trace and also to the online log with the Server
                // module and Error severity.
                Logger.TraceOnline(Common.Modules.Server, LogSeverityLevel.Error, Resources.STE_LOG_ERROR_DIAGNOSTIC_REPORT, "", e);
            }
        }

        private void SubmitDiagnosticReport()
        {
            Logger.TraceInformation(Resources.STE_DIAGNOSTIC_REPORT_NEEDED_CALLING_REST);

            // Gathering and submission run in sequence; if GetDiagnosticReport throws, nothing is
            // submitted and SendDiagnosticReport logs the error.
            var report = _reportBusiness.GetDiagnosticReport();

            Logger.TraceInformation(Resources.STE_DIAGNOSTIC_REPORT_GATHERED_SUBMIT);
            _reportBusiness.SubmitDiagnosticReport(report);
            Logger.TraceInformation(Resources.STE_DIAGNOSTIC_REPORT_SENT_TO_WEB_SERVICE);
        }

        private Boolean IsDiagnosticReportNeeded()
        {
            // The only check before sending; when it is false the reason is traced and no report
            // is gathered.
            if (!_reportBusiness.IsDiagnosticReportNeeded())
            {
                Logger.TraceInformation(Resources.STE_DIAGNOSTIC_REPORT_NOT_NEEDED);
                return false;
            }

            return true;
        }

        private void RefreshSystemReportEndpointDiagnostic()
        {
            // Called only once, at the end of OnLoad, after the timer and throttler are created.
            _reportBusiness.RefreshSystemReportEndpointDiagnostic();
        }
        #endregion

        #region Settings

        private Int32 GetDiagnosticScheduleSendReportTimeout()
        {
            var settings = _systemReportingSettingsBusiness.GetDiagnosticReportSettings();

            // Same rule as the archiver delay: the upper bound is excluded, so min 1000 and max
            // 1005 give 1000 to 1004.
            return _random.Next(settings.MinScheduleSendReportTimeout, settings.MaxScheduleSendReportTimeout);
        }

        #endregion
    }
}
