/*
 * Gives callers access to core cleanup settings by passing each call straight to the settings
 * repository: one method triggers the repository's load and the other returns its current settings
 * object.
 */
namespace TelroTo.Business.Cleanup
{
    using TelroTo.Common.Logging;
    using TelroTo.Business.Model;
    using TelroTo.Business.Repositories;

    public class CoreCleanupCleanupSettingsBusiness : ICoreCleanupSettingsBusiness
    {
        private readonly ILoggerHelper _logger;
        private readonly ICoreCleanupSettingsRepository _coreCleanupSettingsRepository;
        public CoreCleanupCleanupSettingsBusiness(ILogHelperFactory logHelperFactory, ICoreCleanupSettingsRepository coreCleanupSettingsRepository)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(CoreCleanupCleanupSettingsBusiness));
            _coreCleanupSettingsRepository = coreCleanupSettingsRepository;
        }

        public void LoadCoreCleanupSettings()
        {
            // Loading is left entirely to the repository; this class keeps no state of its own
            // beyond the injected dependencies.
            _coreCleanupSettingsRepository.Load();
        }

        public CoreCleanupSettings GetCoreCleanupSettings()
        {
            // Returns whatever the repository currently holds, with no caching or checks added
            // here.
            return _coreCleanupSettingsRepository.GetCoreCleanupSettings();
        }
    }
}
