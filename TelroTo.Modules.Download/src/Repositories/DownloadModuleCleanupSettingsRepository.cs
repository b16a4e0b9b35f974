/*
 * Gives access to the download module cleanup settings by forwarding each call to the module
 * cleanup settings manager. Load asks the manager to load, and the getter returns the manager's
 * GetSettings result unchanged; this class neither caches nor alters anything.
 */
using TelroTo.Common.Logging;
using TelroTo.Modules.Download.Business.Models;
using TelroTo.Modules.Download.Managers;

namespace TelroTo.Modules.Download.Repositories
{
    public class DownloadModuleCleanupSettingsRepository : IDownloadModuleCleanupSettingRepository
    {
        #region Private Properties
        private readonly ILoggerHelper _logger;

        private readonly IDownloadModuleCleanupSettingsManager _downloadModuleCleanupSettingsManager;
        #endregion

        #region Constructors
        public DownloadModuleCleanupSettingsRepository(ILogHelperFactory logHelperFactory, IDownloadModuleCleanupSettingsManager downloadModuleCleanupSettingsManager)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(DownloadModuleCleanupSettingsRepository));
            _downloadModuleCleanupSettingsManager = downloadModuleCleanupSettingsManager;
        }
        #endregion

        #region Methods

        #region Public
        public void Load()
        {
            _downloadModuleCleanupSettingsManager.Load();
        }

        /// <summary>
        /// Returns whatever the manager's GetSettings returns, with no copy and no null check in
        /// this class.
        /// </summary>
        public DownloadModuleCleanupSettings GetDownloadModuleCleanupSettings()
        {
            return _downloadModuleCleanupSettingsManager.GetSettings();
        }
        #endregion
        #endregion
    }
}
