/*
 * Sends the machine report on a randomized one-shot timer and on demand, in the same pattern as
 * the inventory service. OnLoad arms the timer with a random delay from the machine report
 * settings and wraps the on-demand path in a throttler. The timer callback and the throttled
 * callback both run SendMachineReportAndResetTimer. That method checks eligibility, submits the
 * report if needed, submits online logs and rearms the timer. Eligibility needs an installed
 * version of 5.6 or later, a collection policy that is not OFF and the report business saying a
 * report is needed; the GUS type is not checked.
 */
using System;
using System.Threading;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using TelroTo.Modules.Core.Services;
using TelroTo.Modules.EventHandlers;
using TelroTo.Modules.SystemReporting.Business;

namespace TelroTo.Modules.SystemReporting.Services
{
    public class MachineReportService : Service, IMachineReportService
    {
        private readonly IApplicationService _applicationService;
        private readonly IReportBusiness _reportBusiness;
        private readonly IOnlineLoggerService _onlineLoggerService;
        private readonly ISystemReportingSettingsBusiness _systemReportingSettingsBusiness;
        private readonly ISystemInformationService _systemInformationService;
        private readonly Random _random;
        private Throttler _throttleSendReportMessage;
        private ITimerHelper _machineReportTimerHelper;

        public override string Name => "MachineReportService";

        public MachineReportService(
            ILogHelperFactory logHelperFactory,
            IApplicationService applicationService,
            IReportBusiness reportBusiness,
            IOnlineLoggerService onlineLoggerService,
            ISystemInformationService systemInformationService,
            IPublisher publisher,
            ISystemReportingSettingsBusiness systemReportingSettingsBusiness) : base(logHelperFactory, publisher)
        {
            _applicationService = applicationService;
            _reportBusiness = reportBusiness;
            _onlineLoggerService = onlineLoggerService;
            _systemInformationService = systemInformationService;
            _systemReportingSettingsBusiness = systemReportingSettingsBusiness;
            // One generator serves the initial delay and every rearm.
            _random = new Random();
        }

        protected override void OnInitialize()
        {
            // Do nothing.
        }

        protected override void OnLoad()
        {
            var settings = _systemReportingSettingsBusiness.GetMachineReportSettings();

            var initialTimeSpan = GetMachineScheduleSendReportTimeout();
            var throttleBetweenActionTimeout = settings.SendMachineReportMessageThrottlerTimeout;
            var timeToWaitBeforeFirstAction = settings.SendMachineReportThrottlerTimeBeforeAction;

            // Timeout.Infinite as the period means the timer fires again only after the Change
            // call in SendMachineReportAndResetTimer rearms it.
            _machineReportTimerHelper = new TimerHelper(OnMachineReportTimerElapsed, null, initialTimeSpan, Timeout.Infinite);
            // SendMachineReport depends on this throttler, so it must not be called before OnLoad.
            _throttleSendReportMessage = new Throttler(false, SendMachineReportThrottled, throttleBetweenActionTimeout, timeToWaitBeforeFirstAction);
        }

        protected override void OnUnload()
        {
            _machineReportTimerHelper?.Dispose();
        }

        public override void OnMessageReceived(object sender, MessageEventArgs args)
        {
            // Do nothing.
        }

        /// <summary>
        /// The send itself happens when the throttler invokes SendMachineReportThrottled, on the
        /// timings read in OnLoad.
        /// </summary>
        public void SendMachineReport()
        {
            _throttleSendReportMessage.Trigger();
        }

        protected override void Dispose(bool disposing)
        {
            // Do nothing as _machineReportTimerHelper is disposed from OnUnload.
        }

        internal void OnMachineReportTimerElapsed(object state)
        {
            SendMachineReportAndResetTimer();
        }

        private void SendMachineReportThrottled()
        {
            SendMachineReportAndResetTimer();
        }

        private void SendMachineReportAndResetTimer()
        {
            try
            {
                // TrySendMachineReport swallows its own errors, so the outer catch receives
                // failures from SubmitLogs or from the inner catch's logging. Logs are submitted
                // whether or not a report went out.
                TrySendMachineReport();
                _onlineLoggerService.SubmitLogs();
            }
            catch (Exception e)
            {
                Logger.TraceError(e, CommonResources.STE_MACHINE_REPORT_ERROR_TIMER_ELAPSED);
            }
            finally
            {
                // The finally block rearms even after a failure, with a newly drawn delay, so one
                // bad run does not end the schedule.
                var machineScheduleSendReportTimeout = GetMachineScheduleSendReportTimeout();
                _machineReportTimerHelper.Change(machineScheduleSendReportTimeout, Timeout.Infinite);
            }
        }

        private void TrySendMachineReport()
        {
            try
            {
                Logger.TraceInformation(CommonResources.STE_BEFORE_IS_MACHINE_REPORT_SUPPORTED_NEEDED);
                if (IsMachineReportSupportedAndNeeded())
                {
                    SubmitMachineReport();
                }
                Logger.TraceInformation(CommonResources.STE_CHECK_FOR_MACHINE_REPORT_FINISHED);
            }
            catch (Exception e)
            {
                Logger.TraceError(e, CommonResources.STE_LOG_ERROR_MACHINE_REPORT);
                // Failures are traced locally and also queued for the online log, which the caller
                // submits next.
                Logger.TraceOnline(Common.Modules.SYSTEM_REPORTING, Common.LogSeverityLevel.ERROR, CommonResources.STE_LOG_ERROR_MACHINE_REPORT, "", e);
            }
        }

        private void SubmitMachineReport()
        {
            Logger.TraceInformation(CommonResources.STE_MACHINE_REPORT_NEEDED_CALLING_REST);

            // Unlike the inventory path, no directory validation runs before the report is
            // gathered.
            var machineReport = _reportBusiness.GetMachineReport();

            Logger.TraceInformation(CommonResources.STE_MACHINE_REPORT_GATHERED_SUBMIT);
            _reportBusiness.SubmitMachineReport(machineReport);
            Logger.TraceInformation(CommonResources.STE_MACHINE_REPORT_SENT_TO_WEB_SERVICE);
        }

        private bool IsCollectionPolicyValidToSendSystemReport()
        {
            return !IsCollectionPolicyOff();
        }

        private bool IsCollectionPolicyOff()
        {
            return _systemInformationService.GetCollectionPolicy() == Common.CollectionPolicy.OFF;
        }

        private bool IsMachineReportSupportedAndNeeded()
        {
            // The support checks run first; the report business is asked whether a report is
            // needed, without a system id, only if they pass.
            if (!IsMachineReportSupported())
            {
                return false;
            }

            // Make sure machine report needed.
            if (!_reportBusiness.IsMachineReportNeeded())
            {
                Logger.TraceInformation(CommonResources.STE_MACHINE_REPORT_NOT_NEEDED);
                return false;
            }

            return true;
        }

        private bool IsMachineReportSupported()
        {
            // Reads the locally installed version, where the inventory service reads the
            // directory's.
            var securityCenterVersion = _reportBusiness.GetInstalledSecurityCenterVersion();

            // Make sure SC version is 5.6 and up.
            if (!VerifyMachineReportScVersion(securityCenterVersion))
            {
                Logger.TraceInformation(CommonResources.STE_MACHINE_REPORT_SC_NOT_ELIGIBLE);
                return false;
            }

            // Make sure not in data collection private mode.
            if (!IsCollectionPolicyValidToSendSystemReport())
            {
                Logger.TraceInformation(CommonResources.STE_MACHINE_REPORT_COLLECTION_POLICY_OFF);
                return false;
            }

            return true;
        }

        private bool VerifyMachineReportScVersion(Version securityCenterVersion)
        {
            var targetVersionToSupportMachineReport = new Version(5, 6, 0, 0);

            return securityCenterVersion >= targetVersionToSupportMachineReport;
        }

        private int GetMachineScheduleSendReportTimeout()
        {
            var settings = _systemReportingSettingsBusiness.GetMachineReportSettings();

            // The bounds come from the machine settings, and the result is at least the minimum
            // and below the maximum. For example, 30000 and 90000 give 30000 to 89999, and a
            // minimum above the maximum throws.
            return _random.Next(settings.MinScheduleSendReportTimeout, settings.MaxScheduleSendReportTimeout);
        }
    }
}
