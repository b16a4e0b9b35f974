/*
 * Sits between the business layer and the recommended-firmware settings manager. Load forwards to
 * the manager's Load, and GetRecommendedFirmwareSettings returns the manager's GetSettings result.
 */
using TelroTo.Common.Logging;
using TelroTo.Modules.RecommendedFirmware.Business.Models;
using TelroTo.Modules.RecommendedFirmware.Managers;

namespace TelroTo.Modules.RecommendedFirmware.Repositories
{
    public class RecommendedFirmwareSettingsRepository : IRecommendedFirmwareSettingsRepository
    {
        private readonly ILoggerHelper _logger;
        private readonly IRecommendedFirmwareSettingsManager _recommendedFirmwareSettingsManager;

        public RecommendedFirmwareSettingsRepository(ILogHelperFactory logHelperFactory, IRecommendedFirmwareSettingsManager recommendedFirmwareSettingsManager)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(RecommendedFirmwareSettingsRepository));

            _recommendedFirmwareSettingsManager = recommendedFirmwareSettingsManager;
        }

        public void Load()
        {
            _recommendedFirmwareSettingsManager.Load();
        }

        public RecommendedFirmwareSettings GetRecommendedFirmwareSettings()
        {
            // Returns what the manager currently holds. Nothing is cached here, so a later manager
            // load is seen on the next call.
            return _recommendedFirmwareSettingsManager.GetSettings();
        }
    }
}
