/*
 * Forwards calls to the injected settings manager. Load asks the manager to read the cleanup
 * settings from storage, and GetCoreCleanupSettings returns the settings object the manager hands
 * back.
 */
using TelroTo.Business.Managers;
using TelroTo.Business.Model;
using TelroTo.Common.Logging;

namespace TelroTo.Business.Repositories
{
    /// <summary>
    ///     Repository class used for CoreCleanupSettings processing.
    /// </summary>
    public class CoreCleanupSettingsRepository : ICoreCleanupSettingsRepository
    {
        private readonly ILoggerHelper _logger;
        private readonly ICoreCleanupSettingsManager _coreCleanupSettingsManager;

        public CoreCleanupSettingsRepository(ILogHelperFactory logHelperFactory, ICoreCleanupSettingsManager coreCleanupSettingsManager)
        {
            _logger = logHelperFactory.CreateLoggerHelper("CoreCleanupSettingsRepository");
            _coreCleanupSettingsManager = coreCleanupSettingsManager;
        }

        /// <summary>
        ///     Loads all the CoreCleanupSettings from storage.
        /// </summary>
        public void Load()
        {
            // Returns nothing, and any exception raised while loading reaches the caller
            // unchanged.
            _coreCleanupSettingsManager.Load();
        }

        /// <summary>
        ///     Gets the CoreCleanupSettings from storage.
        /// </summary>
        /// <returns>The CoreCleanupSettings existing in storage.</returns>
        public CoreCleanupSettings GetCoreCleanupSettings()
        {
            // No caching or checks happen here; the manager's result is returned as is.
            return _coreCleanupSettingsManager.GetSettings();
        }
    }
}
