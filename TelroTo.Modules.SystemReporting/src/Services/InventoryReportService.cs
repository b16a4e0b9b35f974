/*
 * Sends the inventory report on a randomized one-shot timer and on demand. OnLoad arms the timer
 * with a random delay from the inventory settings and builds a throttler around the on-demand
 * path. SendInventoryReport goes through the throttler, and both that path and the timer end in
 * SendInventoryReportAndResetTimer. That method runs the eligibility checks, submits the report if
 * needed and submits online logs. It then rearms the timer with a fresh random delay, so a manual
 * send also pushes back the next scheduled one. A report is sent only from a master GUS whose
 * directory runs version 5.6 or later, with the collection policy not OFF and the report business
 * saying one is needed.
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
    public class InventoryReportService : Service, IInventoryReportService
    {
        private readonly IApplicationService _applicationService;
        private readonly ISystemInformationService _systemInformationService;
        private readonly ILantedorSoftwareService _lantedorSoftwareService;
        private readonly IReportBusiness _reportBusiness;
        private readonly IOnlineLoggerService _onlineLoggerService;
        private readonly ISystemReportingSettingsBusiness _systemReportingSettingsBusiness;
        /// <summary>
        /// Draws every timer delay, both the initial arming in OnLoad and each rearm after a run.
        /// </summary>
        private readonly Random _random;
        private Throttler _throttleSendReportMessage;
        private ITimerHelper _inventoryReportTimerHelper;

        public override string Name => "InventoryReportService";

        public InventoryReportService(
            ILogHelperFactory logHelperFactory,
            IApplicationService applicationService,
            ISystemInformationService systemInformationService,
            ILantedorSoftwareService lantedorSoftwareService,
            IReportBusiness reportBusiness,
            IOnlineLoggerService onlineLoggerService,
            ISystemReportingSettingsBusiness systemReportingSettingsBusiness,
            IPublisher publisher) : base(logHelperFactory, publisher)
        {
            _applicationService = applicationService;
            _systemInformationService = systemInformationService;
            _lantedorSoftwareService = lantedorSoftwareService;
            _reportBusiness = reportBusiness;
            _onlineLoggerService = onlineLoggerService;
            _systemReportingSettingsBusiness = systemReportingSettingsBusiness;
            _random = new Random();
        }

        protected override void OnInitialize()
        {
            // Do nothing.
        }

        protected override void OnLoad()
        {
            var settings = _systemReportingSettingsBusiness.GetInventoryReportSettings();

            var initialTimeSpan = GetInventoryScheduleSendReportTimeout();
            var throttleBetweenActionTimeout = settings.SendReportThrottlerTimeout;
            var timeToWaitBeforeFirstAction = settings.SendReportThrottlerTimeBeforeAction;

            // The timer is given Timeout.Infinite as its period, so it is rearmed only by the
            // Change call in SendInventoryReportAndResetTimer.
            _inventoryReportTimerHelper = new TimerHelper(OnInventoryReportTimerElapsed, null, initialTimeSpan, Timeout.Infinite);
            // SendInventoryReport relies on this throttler, so OnLoad must have run before any
            // on-demand send.
            _throttleSendReportMessage = new Throttler(false, SendInventoryReportThrottled, throttleBetweenActionTimeout, timeToWaitBeforeFirstAction);
        }

        protected override void OnUnload()
        {
            _inventoryReportTimerHelper?.Dispose();
        }

        public override void OnMessageReceived(object sender, MessageEventArgs args)
        {
            // Do nothing.
        }

        /// <summary>
        /// Hands the request to the throttler, which decides when SendInventoryReportThrottled runs
        /// using the throttle timings read in OnLoad.
        /// </summary>
        public void SendInventoryReport()
        {
            _throttleSendReportMessage.Trigger();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _inventoryReportTimerHelper?.Dispose();
            }
        }

        public void OnInventoryReportTimerElapsed(object state)
        {
            SendInventoryReportAndResetTimer();
        }

        public void SendInventoryReportThrottled()
        {
            SendInventoryReportAndResetTimer();
        }

        private void SendInventoryReportAndResetTimer()
        {
            try
            {
                // TrySendInventoryReport logs and swallows its own failures, so the outer catch
                // receives exceptions from SubmitLogs or from the inner catch's logging. Logs are
                // submitted whether the report was sent, skipped or failed.
                TrySendInventoryReport();
                _onlineLoggerService.SubmitLogs();
            }
            catch (Exception e)
            {
                Logger.TraceError(e, "An error occurred while processing inventory report task");
            }
            finally
            {
                // Rearming in finally keeps the schedule going after a failed send or log
                // submission, and each rearm draws a new random delay.
                var inventoryScheduleSendReportTimeout = GetInventoryScheduleSendReportTimeout();
                _inventoryReportTimerHelper.Change(inventoryScheduleSendReportTimeout, Timeout.Infinite);
            }
        }

        private void TrySendInventoryReport()
        {
            try
            {
                Logger.TraceInformation(CommonResources.STE_BEFORE_IS_INVENTORY_NEEDED);
                if (IsInventoryReportSupportedAndNeeded())
                {
                    SubmitInventoryReport();
                }
                Logger.TraceInformation(CommonResources.STE_CHECK_FOR_INVENTORY_FINISHED);
            }
            catch (Exception e)
            {
                // Report failures go both to the local trace and to the online log, which the
                // caller submits right after this method returns.
                Logger.TraceError(e, CommonResources.STE_LOG_ERROR_INVENTORY_REPORT);
                Logger.TraceOnline(Common.Modules.SYSTEM_REPORTING, Common.LogSeverityLevel.ERROR, CommonResources.STE_LOG_ERROR_INVENTORY_REPORT, "", e);
            }
        }

        private void SubmitInventoryReport()
        {
            Logger.TraceInformation(CommonResources.STE_INVENTORY_REPORT_NEEDED_CALLING_REST);

            // Runs before gathering, so an exception here skips both gathering and submission and
            // lands in the catch of TrySendInventoryReport.
            _reportBusiness.PerformDirectoryValidation();
            var inventoryReport = _reportBusiness.GetInventoryReport();

            Logger.TraceInformation(CommonResources.STE_INVENTORY_REPORT_GATHERED_SUBMIT);
            _reportBusiness.SubmitInventoryReport(inventoryReport);
            Logger.TraceInformation(CommonResources.STE_INVENTORY_REPORT_SENT_TO_WEB_SERVICE);
        }

        private bool IsCollectionPolicyValidToSendSystemReport()
        {
            return !IsCollectionPolicyOff();
        }

        private bool IsCollectionPolicyOff()
        {
            return _systemInformationService.GetCollectionPolicy() == Common.CollectionPolicy.OFF;
        }

        private bool IsInventoryReportSupportedAndNeeded()
        {
            // The support checks run first; the report business is asked, with this system's id,
            // whether a report is needed only when all of them pass.
            if (!IsInventoryReportSupported())
            {
                return false;
            }

            // Make sure inventory needed.
            if (!_reportBusiness.IsInventoryReportNeeded(_systemInformationService.GetSystemId()))
            {
                Logger.TraceInformation(CommonResources.STE_INVENTORY_REPORT_NOT_NEEDED);
                return false;
            }

            return true;
        }

        private bool IsInventoryReportSupported()
        {
            // Make sure this GUS is the Master.
            if (_applicationService.GetGusType() != Common.GusType.MASTER)
            {
                Logger.TraceInformation(CommonResources.STE_INVENTORY_REPORT_GUS_NOT_MASTER);
                return false;
            }

            // Uses the directory's version, where the machine report service reads the locally
            // installed one.
            var securityCenterVersion = _reportBusiness.GetDirectorySecurityCenterVersion();

            // Make sure SC version is 5.6 and up.
            if (!VerifyInventoryReportScVersion(securityCenterVersion))
            {
                Logger.TraceInformation(CommonResources.STE_INVENTORY_REPORT_SC_NOT_ELIGIBLE);
                return false;
            }

            // Make sure not in data collection private mode.
            if (!IsCollectionPolicyValidToSendSystemReport())
            {
                Logger.TraceInformation(CommonResources.STE_INVENTORY_REPORT_COLLECTION_POLICY_OFF);
                return false;
            }

            return true;
        }

        private bool VerifyInventoryReportScVersion(Version securityCenterVersion)
        {
            // A null version counts as not eligible rather than reaching the comparison.
            if (securityCenterVersion == null)
            {
                return false;
            }

            var targetVersionToSupportInventoryReport = new Version(5, 6, 0, 0);

            return securityCenterVersion >= targetVersionToSupportInventoryReport;
        }

        private int GetInventoryScheduleSendReportTimeout()
        {
            var settings = _systemReportingSettingsBusiness.GetInventoryReportSettings();

            // Random.Next includes the minimum and excludes the maximum, so 60000 and 120000 give
            // 60000 to 119999. Equal bounds always give the minimum, and a minimum above the
            // maximum throws.
            return _random.Next(settings.MinScheduleSendReportTimeout, settings.MaxScheduleSendReportTimeout);
        }
    }
}
