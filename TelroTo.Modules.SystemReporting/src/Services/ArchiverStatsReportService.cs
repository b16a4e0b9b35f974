using TelroTo.Common.Logging;
using TelroTo.Modules.Core.Services;
using System;
using TelroTo.Common.Helpers;
using TelroTo.Modules.EventHandlers;
using TelroTo.Modules.SystemReporting.Business;
using TelroTo.Modules.SystemReporting.Business.Models;
using TelroTo.Common;
using ArchiverStatsReport = TelroTo.Modules.SystemReporting.Business.Models.ArchiverStatsReport;

namespace TelroTo.Modules.SystemReporting.Services
{
    public class ArchiverStatsReportService : Service, IArchiverStatsReportService, IService
    {
        #region Service

        public override String Name { get { return "ArchiverStatsReportService"; } }

        #endregion

        #region Fields

        private readonly IApplicationService _applicationService;
        private readonly ISystemInformationService _systemInformationService;
        private readonly IReportBusiness _reportBusiness;
        private readonly IOnlineLoggerService _onlineLoggerService;
        private readonly ISystemReportingSettingsBusiness _systemReportingSettingsBusiness;
        /// <summary>
        /// Shared by every call to GetArchiverStatsScheduleSendReportTimeout to pick the random
        /// delay.
        /// </summary>
        private readonly Random _random;
        /// <summary>
        /// Assigned in OnLoad, not the constructor, so SendArchiverStatsReport and the reschedule
        /// in SendArchiverStatsReportAndResetTimer need OnLoad to have run first.
        /// </summary>
        private Throttler _throttleSendReportMessage;
        private ITimerHelper _archiverStatsReportTimerHelper;

        /// <summary>
        /// Supplies SystemIdHash from the system id each time a report is submitted.
        /// </summary>
        private readonly IDataObfuscator _dataObfuscator;
        #endregion

        public ArchiverStatsReportService(ILogHelperFactory logHelperFactory,
            IApplicationService applicationService,
            ISystemInformationService systemInformationService,
            IReportBusiness reportBusiness,
            IOnlineLoggerService onlineLoggerService,
            ISystemReportingSettingsBusiness systemReportingSettingsBusiness,
            IPublisher publisher,
            IDataObfuscator dataObfuscator
            ) : base(logHelperFactory, publisher)
        {
            _applicationService = applicationService;
            _systemInformationService = systemInformationService;
            _reportBusiness = reportBusiness;
            _onlineLoggerService = onlineLoggerService;
            _systemReportingSettingsBusiness = systemReportingSettingsBusiness;
            _random = new Random();
            _dataObfuscator = dataObfuscator;
        }

        #region Module

        protected override void OnInitialize()
        {
        }

        protected override void OnLoad()
        {
            // Read once here for the throttler values; the schedule delay re-reads settings on
            // every reschedule, so min/max changes apply at the next interval while throttler
            // changes need a reload.
            var settings = _systemReportingSettingsBusiness.GetArchiverStatsReportSettings();

            //Load the timer
            var scheduleSendReportTimeout = GetArchiverStatsScheduleSendReportTimeout();

            var sendReportMessageThrottlerTimeout = settings.SendReportThrottlerTimeout;
            var sendReportThrottlerTimeBeforeAction = settings.SendReportThrottlerTimeBeforeAction;

            // The period of -1 keeps the timer one-shot; each run re-arms it through Change.
            _archiverStatsReportTimerHelper = new TimerHelper(OnArchiverStatsReportTimerElapsed, null, scheduleSendReportTimeout, -1);
            // Manual requests reach the send through this throttler rather than directly, so
            // SendArchiverStatsReportThrottled runs when the throttler invokes it.
            _throttleSendReportMessage = new Throttler(false, SendArchiverStatsReportThrottled, sendReportMessageThrottlerTimeout, sendReportThrottlerTimeBeforeAction);
        }

        protected override void OnUnload()
        {
            // Null-conditional so unloading works even if the timer was never created.
            _archiverStatsReportTimerHelper?.Dispose();
        }

        #endregion

        #region EventHandler

        public override void OnMessageReceived(Object sender, MessageEventArgs args) { }

        public void SendArchiverStatsReport()
        {
            // Only triggers the throttler; the send and the timer reset happen when the throttler
            // invokes SendArchiverStatsReportThrottled.
            _throttleSendReportMessage.Trigger();
        }

        #endregion

        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                _archiverStatsReportTimerHelper?.Dispose();
            }
        }

        #region Timer Elapsed

        public void OnArchiverStatsReportTimerElapsed(Object state)
        {
            SendArchiverStatsReportAndResetTimer();
        }

        public void SendArchiverStatsReportThrottled()
        {
            // A throttled manual send also re-arms the timer, so it pushes the next scheduled send
            // back by a new random delay.
            SendArchiverStatsReportAndResetTimer();
        }

        private void SendArchiverStatsReportAndResetTimer()
        {
            try
            {
                // TrySendArchiverStatsReport catches its own exceptions, so this catch mainly sees
                // failures from SubmitLogs.
                TrySendArchiverStatsReport();

                // Logs are submitted after every attempt, whether or not a report was needed.
                _onlineLoggerService.SubmitLogs();
            }
            catch (Exception exc)
            {
                Logger.TraceError(exc, "An error occured while processing archiver stats report task");
            }
            finally
            {
                //Set next execution time depending on settings
                var scheduleSendReportTimeout = GetArchiverStatsScheduleSendReportTimeout();
                // In finally so the timer is re-armed even when sending or log submission throws;
                // without it the one-shot timer would never fire again.
                _archiverStatsReportTimerHelper.Change(scheduleSendReportTimeout, -1);
            }
        }


        #endregion

        #region (Task) Work 

        private void TrySendArchiverStatsReport()
        {
            try
            {
                Logger.TraceInformation("Calling IsArchiverStatsReportNeeded");
                if (IsArchiverStatsReportSupportedAndNeeded())
                {
                    SubmitArchiverStatsReport();
                }
                Logger.TraceInformation("ArchiverStats Report Finished");
            }
            catch (Exception e)
            {
                Logger.TraceError(e, "An error occured with the ArchiverStatsReport");
                // The error also goes to the online log, tagged with the Server module and Error
                // severity.
                Logger.TraceOnline(Common.Modules.Server, LogSeverityLevel.Error, "An error occured with the ArchiverStatsReport", "", e);
            }
        }

        private void SubmitArchiverStatsReport()
        {
            Logger.TraceInformation("ArchiverStatsReport needed, Calling SC Rest");

            // Runs before the report is gathered; if it throws, nothing is gathered or submitted
            // and TrySendArchiverStatsReport logs the error.
            _reportBusiness.PerformDirectoryValidation();

            var report = _reportBusiness.GetArchiverStatsReport();

            // The system id is fetched again here, separately from the one passed to
            // IsArchiverStatsReportNeeded.
            var systemId = _systemInformationService.GetSystemId();
            report.SystemId = systemId;
            report.SystemIdHash = _dataObfuscator.ObfuscateString(systemId);
            Logger.TraceInformation("Report gathered, submitting to WebService");

            _reportBusiness.SubmitArchiverStatsReport(report);

            Logger.TraceInformation("ArchiverStatsReport Submitted");
        }

        private Boolean IsCollectionPolicyValidToSendSystemReport()
        {
            return !IsCollectionPolicyOff();
        }

        private Boolean IsCollectionPolicyOff()
        {
            // Only Off blocks. On, Anonymous or any other policy counts as valid, unlike
            // DataCollectionService, which accepts just On and Anonymous.
            return _systemInformationService.GetCollectionPolicy() == CollectionPolicy.Off;
        }

        private Boolean IsArchiverStatsReportSupportedAndNeeded()
        {
            // Support checks come first, so the report business is not asked whether a report is
            // needed when the system does not qualify.
            if (!IsArchiverStatsReportSupported())
            {
                return false;
            }

            if (!_reportBusiness.IsArchiverStatsReportNeeded(_systemInformationService.GetSystemId()))
            {
                Logger.TraceInformation("ArchiverStats Report will not be sent, not currently needed.");
                return false;
            }

            return true;
        }

        private Boolean IsArchiverStatsReportSupported()
        {
            // The checks run in a fixed order and stop at the first failure, so only that reason
            // is logged; for example, a non-Main GUS never queries the directory version.
            if(_applicationService.GetGusType() != GusType.Main)
            {
                Logger.TraceInformation("ArchiverStats Report will not be sent, GUS is not configured as the Main.");
                return false;
            }

            var securityCenterVersion = _reportBusiness.GetDirectorySecurityCenterVersion();
            if (!VerifyArchiverStatsReportScVersion(securityCenterVersion))
            {
                Logger.TraceInformation("ArchiverStats Report will not be sent. Security Center does not meet the minimum version requirement.");
                return false;
            }

            if (!IsCollectionPolicyValidToSendSystemReport())
            {
                Logger.TraceInformation("ArchiverStats Report will not be sent, collection policy is set to Off.");
                return false;
            }

            return true;
        }

        private bool VerifyArchiverStatsReportScVersion(Version securityCenterVersion)
            => securityCenterVersion != null && securityCenterVersion >= new Version(5, 7, 0, 0);

        #endregion

        #region Settings

        private Int32 GetArchiverStatsScheduleSendReportTimeout()
        {
            var settings = _systemReportingSettingsBusiness.GetArchiverStatsReportSettings();
            
            // Random.Next excludes the upper bound, so min 60000 and max 120000 give 60000 to
            // 119999; equal bounds return min.
            return _random.Next(settings.MinScheduleSendReportTimeout, settings.MaxScheduleSendReportTimeout);
        }

        #endregion
    }
}
