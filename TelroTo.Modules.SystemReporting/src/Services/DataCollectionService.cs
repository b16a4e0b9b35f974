/*
 * Submits collected data periodically while the collection policy is On or Anonymous and the
 * EnableDataCollection setting is set. If both conditions hold, OnLoad first does one immediate
 * submission synchronously, then starts a one-shot timer whose delay is the configured
 * DataCollectionInterval. Each timer run re-checks both conditions, submits if allowed, and
 * re-arms the timer with the interval read again from settings. Submission errors are logged, not
 * thrown, so a failed run still re-arms the timer.
 */
using TelroTo.Common;
using TelroTo.Common.Logging;
using TelroTo.Modules.Core.Services;
using System;
using TelroTo.Common.Helpers;
using TelroTo.Modules.EventHandlers;
using TelroTo.Modules.SystemReporting.Business;
using TelroTo.Modules.SystemReporting.Managers;

namespace TelroTo.Modules.SystemReporting.Services
{
    public class DataCollectionService : Service, IDataCollectionService
    {
        #region Service
        public override String Name { get { return "DataCollectionService"; } }
        #endregion

        #region Fields

        private readonly IOnlineLoggerService _onlineLoggerService;
        private readonly IDataCollectionBusiness _dataCollectionBusiness;
        private readonly IDataCollectionSettingsManager _dataCollectionSettingsManager;
        private readonly ISystemInformationService _systemInformationService;

        private ITimerHelper _dataCollectorTimerHelper;

        #endregion

        public DataCollectionService(IOnlineLoggerService onlineLoggerService,
            ILogHelperFactory logHelperFactory,
            IDataCollectionBusiness dataCollectionBusiness,
            IPublisher publisher,
            IDataCollectionSettingsManager dataCollectionSettingsManager,
            ISystemInformationService systemInformationService) : base(logHelperFactory, publisher)
        {
            _onlineLoggerService = onlineLoggerService;
            _dataCollectionBusiness = dataCollectionBusiness;
            _dataCollectionSettingsManager = dataCollectionSettingsManager;
            _systemInformationService = systemInformationService;
        }

        #region EventHandler

        public override void OnMessageReceived(Object sender, MessageEventArgs args) { }

        #endregion

        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                _dataCollectorTimerHelper?.Dispose();
            }
        }

        #region Module

        protected override void OnInitialize()
        {
        }

        protected override void OnLoad()
        {
            var settings = _dataCollectionSettingsManager.GetSettings();

            // Runs during load, before the timer exists, so a slow submission holds up the rest of
            // OnLoad.
            if (IsCollectionPolicyOnOrAnonymous() && settings.EnableDataCollection)
            {
                TrySendCollectedData();
            }

            // Created after the initial submission, so the first timed run comes a full interval
            // after load.
            _dataCollectorTimerHelper = new TimerHelper(OnDataCollectionTimerElapsed, null, GetDataCollectionScheduleSendTimeout(), -1);
        }

        protected override void OnUnload()
        {
            _dataCollectorTimerHelper?.Dispose();
        }

        #endregion

        #region Timer Elapsed (Task)

        private void OnDataCollectionTimerElapsed(Object state)
        {
            // Settings and policy are read fresh on every run rather than cached from OnLoad.
            var settings = _dataCollectionSettingsManager.GetSettings();

            // Returning early here still re-arms the one-shot timer, so turning the policy or the
            // setting back on takes effect at the next interval.
            if (!IsCollectionPolicyOnOrAnonymous() || !settings.EnableDataCollection)
            {
                _dataCollectorTimerHelper.Change(GetDataCollectionScheduleSendTimeout(), -1);
                return;
            }

            // TrySendCollectedData swallows its exceptions, so the re-arm below is reached after a
            // failed submission as well.
            TrySendCollectedData();

            _dataCollectorTimerHelper.Change(GetDataCollectionScheduleSendTimeout(), -1);
        }

        #endregion

        #region Work

        private void TrySendCollectedData()
        {
            try
            {
                Logger.TraceInformation("Data Collection Started.");

                _dataCollectionBusiness.Submit();

                Logger.TraceInformation("Data Collection Finished.");

                // Reached only when Submit succeeds; if Submit throws, SubmitLogs is skipped and
                // the error is traced online instead.
                _onlineLoggerService.SubmitLogs();
            }
            catch (Exception e)
            {
                Logger.TraceError(e, "An error occurred while performing the data collection.");
                // The failure is recorded twice: in the local trace and as an online log tagged
                // Server with Error severity.
                Logger.TraceOnline(Common.Modules.Server, LogSeverityLevel.Error, "An error occurred while performing the data collection.", "", e);
            }
        }

        #endregion

        #region Settings

        private Int32 GetDataCollectionScheduleSendTimeout()
        {
          // Settings are read on each call, so an interval change applies at the next re-arm. The
          // cast truncates to whole milliseconds: one hour gives 3600000, and 1.5 ms gives 1.
          return (Int32)_dataCollectionSettingsManager.GetSettings().DataCollectionInterval.TotalMilliseconds;
        }

        private Boolean IsCollectionPolicyOnOrAnonymous()
        {
            // Any policy other than On or Anonymous, Off included, disables collection here.
            return _systemInformationService.GetCollectionPolicy() == CollectionPolicy.On || _systemInformationService.GetCollectionPolicy() == CollectionPolicy.Anonymous;
        }

        #endregion
    }
}
