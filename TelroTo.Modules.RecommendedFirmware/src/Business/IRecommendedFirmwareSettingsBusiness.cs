/*
 * Declares a business contract: a void load call and a getter returning
 * RecommendedFirmwareSettings.
 */
using TelroTo.Modules.RecommendedFirmware.Business.Models;

namespace TelroTo.Modules.RecommendedFirmware.Business
{
    public interface IRecommendedFirmwareSettingsBusiness
    {
        void LoadRecommendedFirmwareSettings();

        RecommendedFirmwareSettings GetRecommendedFirmwareSettings();
    }
}
