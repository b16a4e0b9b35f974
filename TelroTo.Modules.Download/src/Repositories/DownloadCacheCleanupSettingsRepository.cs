/*
 * Gives access to the download cache cleanup settings by forwarding each call to the cache cleanup
 * settings manager. Load asks the manager to load, and the getter returns the manager's
 * GetSettings result unchanged; this class neither caches nor alters anything.
 */
using TelroTo.Common.Logging;
using TelroTo.Modules.Download.Business.Models;
using TelroTo.Modules.Download.Managers;

namespace TelroTo.Modules.Download.Repositories
{
    public class DownloadCacheCleanupSettingsRepository : IDownloadCacheCleanupSettingRepository
    {
        #region Private Properties
        private readonly ILoggerHelper _logger;

        private readonly IDownloadCacheCleanupSettingsManager _downloadCacheCleanupSettingsManager;
        #endregion

        #region Constructors
        public DownloadCacheCleanupSettingsRepository(ILogHelperFactory logHelperFactory, IDownloadCacheCleanupSettingsManager downloadCacheCleanupSettingsManager)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(DownloadCacheCleanupSettingsRepository));
            _downloadCacheCleanupSettingsManager = downloadCacheCleanupSettingsManager;
        }
        #endregion

        #region Methods

        #region Public
        public void Load()
        {
            _downloadCacheCleanupSettingsManager.Load();
        }

        /// <summary>
        /// Returns whatever the manager's GetSettings returns, with no copy and no null check in
        /// this class.
        /// </summary>
        public DownloadCacheCleanupSettings GetDownloadCacheCleanupSettings()
        {
            return _downloadCacheCleanupSettingsManager.GetSettings();
        }
        #endregion
        #endregion
    }
}
