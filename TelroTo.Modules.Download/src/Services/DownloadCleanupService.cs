/*
 * Runs two recurring background cleanups, each on its own timer with a random delay drawn from its
 * own settings. The cache timer runs the cache cleanup, then removes deleted and unknown
 * downloads, then cleans the temp download folder only if no download request has status Doing.
 * The module timer runs the download request cleanup. Each timer is created once on load and
 * re-armed at the end of its own callback, so its next run is scheduled only after the current run
 * has finished. Unload and dispose dispose both timers.
 */
using System;
using System.Linq;
using System.Threading;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Modules.Download.Business;
using TelroTo.Modules.Download.Business.Models;
using TelroTo.Modules.EventHandlers;
using DownloadStatus = TelroTo.Modules.Download.Business.Models.DownloadStatus;

namespace TelroTo.Modules.Download.Services
{
    public class DownloadCleanupService : Service, IDownloadCleanupService
    {
        #region Members
        private readonly IDownloadCacheBusiness _downloadCacheBusiness;
        private readonly IDownloadModuleCleanupBusiness _downloadModuleCleanupBusiness;
        private readonly IDownloadSettingsBusiness _downloadSettingsBusiness;
        private readonly IDownloadBusiness _downloadBusiness;
        /// <summary>
        /// Shared by both timeout calculations, so each reschedule gets a fresh random delay.
        /// </summary>
        private readonly Random _random;
        /// <summary>
        /// Created only in OnLoad and null until then; the ?. calls in Dispose and OnUnload allow
        /// for that.
        /// </summary>
        private ITimerHelper _downloadCacheCleanupTimerHelper;
        private ITimerHelper _downloadModuleCleanupTimerHelper;
        #endregion

        #region Properties
        public override string Name { get; } = nameof(DownloadCleanupService);
        #endregion

        #region Constructors
        public DownloadCleanupService(ILogHelperFactory logHelperFactory,
                                      IPublisher publisher,
                                      IDownloadCacheBusiness downloadCacheBusiness,
                                      IDownloadSettingsBusiness downloadSettingsBusiness,
                                      IDownloadModuleCleanupBusiness downloadModuleCleanupBusiness,
                                      IDownloadBusiness downloadBusiness)
            : base(logHelperFactory, publisher)
        {
            _downloadCacheBusiness = downloadCacheBusiness;
            _downloadSettingsBusiness = downloadSettingsBusiness;
            _downloadModuleCleanupBusiness = downloadModuleCleanupBusiness;
            _downloadBusiness = downloadBusiness;

            _random = new Random();
        }
        #endregion

        #region Methods
        public override void OnMessageReceived(object sender, MessageEventArgs args)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _downloadModuleCleanupTimerHelper?.Dispose();
                _downloadCacheCleanupTimerHelper?.Dispose();
            }
        }

        protected override void OnInitialize()
        {
        }

        protected override void OnUnload()
        {
            _downloadCacheCleanupTimerHelper?.Dispose();
            _downloadModuleCleanupTimerHelper?.Dispose();
        }

        protected override void OnLoad()
        {
            StartTimers();
        }

        private void StartTimers()
        {
            StartDownloadCacheCleanupTimer();
            StartDownloadModuleCleanupTimer();
        }

        private void StartDownloadCacheCleanupTimer()
        {
            int timeout = GetDownloadCacheScheduleCleanupTimeout();
            // The last argument is Timeout.Infinite, so no repeating period is given; the callback
            // re-arms the timer with Change instead.
            _downloadCacheCleanupTimerHelper = new TimerHelper(OnDownloadCacheCleanupTimerElapsed, null, timeout, Timeout.Infinite);
        }

        private void StartDownloadModuleCleanupTimer()
        {
            int timeout = GetDownloadModuleScheduleCleanupTimeout();
            _downloadModuleCleanupTimerHelper = new TimerHelper(OnDownloadModuleCleanupTimerElapsed, null, timeout, Timeout.Infinite);
        }

        private void OnDownloadModuleCleanupTimerElapsed(object state)
        {
            // The finally block re-arms the timer whether or not the cleanup threw, so one failure
            // does not stop later runs. The delay is read from the settings again each time, so
            // changed minimum and maximum values take effect from the next run.
            try
            {
                _downloadModuleCleanupBusiness.CleanupDownloadRequests();
            }
            catch (Exception exception)
            {
                Logger.TraceError(exception, "An error occured while cleaning up download requests");
            }
            finally
            {
                int timeout = GetDownloadModuleScheduleCleanupTimeout();
                _downloadModuleCleanupTimerHelper.Change(timeout, Timeout.Infinite);
            }
        }

        private void OnDownloadCacheCleanupTimerElapsed(object state)
        {
            try
            {
                // Each Try step catches and logs its own exception, so a failing step does not
                // stop the steps after it.
                TryCleanup();

                TryRemoveDeletedDownloads();

                TryRemoveUnknownDownloads();

                // The temp folder cleanup is skipped while any download request still has status
                // Doing, and runs on a later tick once none does.
                if (!_downloadBusiness.GetDownloadRequests(request => request.State.Status == DownloadStatus.Doing).Any())
                    TryCleanupTempDownloadFolder();
            }
            catch (Exception exception)
            {
                Logger.TraceError(exception, "An unknown error occurred during the download cache cleanup");
            }
            finally
            {
                // Re-armed even after an exception, as in the module cleanup callback.
                int timeout = GetDownloadCacheScheduleCleanupTimeout();
                _downloadCacheCleanupTimerHelper.Change(timeout, Timeout.Infinite);
            }
        }

        private int GetDownloadCacheScheduleCleanupTimeout()
        {
            var settings = _downloadSettingsBusiness.GetDownloadCacheCleanupSettings();

            // Random.Next(min, max) excludes max: with 60000 and 120000 the delay is from 60000 to
            // 119999. Equal values give exactly that value, and a minimum greater than the maximum
            // throws ArgumentOutOfRangeException.
            return _random.Next(settings.MinScheduleCleanupTimeout, settings.MaxScheduleCleanupTimeout);
        }

        private int GetDownloadModuleScheduleCleanupTimeout()
        {
            var settings = _downloadSettingsBusiness.GetDownloadModuleCleanupSettings();

            // Same calculation, using the module cleanup settings.
            return _random.Next(settings.MinScheduleCleanupTimeout, settings.MaxScheduleCleanupTimeout);
        }

        /// <summary>
        /// Returns true on success and false after logging the exception; the three Try methods
        /// below follow the same pattern for their own step.
        /// </summary>
        private bool TryCleanup()
        {
            try
            {
                _downloadCacheBusiness.Cleanup();
                return true;
            }
            catch (Exception exception)
            {
                Logger.TraceError(exception, "An error occurred during the download cache cleanup, while cleaning up downloads");
                return false;
            }
        }

        private bool TryRemoveDeletedDownloads()
        {
            try
            {
                _downloadCacheBusiness.RemoveDeletedDownloads();
                return true;
            }
            catch (Exception exception)
            {
                Logger.TraceError(exception, "An error occurred during the download cache cleanup, while removing deleted downloads");
                return false;
            }
        }

        private bool TryRemoveUnknownDownloads()
        {
            try
            {
                _downloadCacheBusiness.RemoveUnknownDownloads();
                return true;
            }
            catch (Exception exception)
            {
                Logger.TraceError(exception, "An error occurred during the download cache cleanup, while removing unknown downloads");
                return false;
            }
        }

        private bool TryCleanupTempDownloadFolder()
        {
            try
            {
                _downloadCacheBusiness.CleanupTempDownloadFolder();
                return true;
            }
            catch (Exception exception)
            {
                Logger.TraceError(exception, "An error occurred during the download cache cleanup, while cleaning up the temp download folder");
                return false;
            }
        }
        #endregion
    }
}
