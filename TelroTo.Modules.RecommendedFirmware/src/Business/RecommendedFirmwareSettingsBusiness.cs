/*
 * Gives the business layer the recommended-firmware settings by passing each call to the settings
 * repository, which in turn delegates to the settings manager.
 */
using TelroTo.Common.Logging;
using TelroTo.Modules.RecommendedFirmware.Business.Models;
using TelroTo.Modules.RecommendedFirmware.Repositories;

namespace TelroTo.Modules.RecommendedFirmware.Business
{
    public class RecommendedFirmwareSettingsBusiness : IRecommendedFirmwareSettingsBusiness
    {
        private readonly ILoggerHelper _logger;
        private readonly IRecommendedFirmwareSettingsRepository _recommendedFirmwareSettingsRepository;

        public RecommendedFirmwareSettingsBusiness(ILogHelperFactory logHelperFactory, IRecommendedFirmwareSettingsRepository recommendedFirmwareSettingsRepository)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(RecommendedFirmwareSettingsBusiness));
            _recommendedFirmwareSettingsRepository = recommendedFirmwareSettingsRepository;
        }

        public void LoadRecommendedFirmwareSettings()
        {
            _recommendedFirmwareSettingsRepository.Load();
        }

        /// <summary>
        /// Nothing is cached here. The service calls this on load and again each time it picks a
        /// timer delay, so each call gets whatever the repository returns at that moment.
        /// </summary>
        public RecommendedFirmwareSettings GetRecommendedFirmwareSettings()
        {
            return _recommendedFirmwareSettingsRepository.GetRecommendedFirmwareSettings();
        }
    }
}
