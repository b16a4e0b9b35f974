/*
 * Repository contract with the same shape as the settings business interface: a void Load and a
 * settings getter.
 */
using TelroTo.Modules.RecommendedFirmware.Business.Models;

namespace TelroTo.Modules.RecommendedFirmware.Repositories
{
    public interface IRecommendedFirmwareSettingsRepository
    {
        void Load();

        RecommendedFirmwareSettings GetRecommendedFirmwareSettings();
    }
}
