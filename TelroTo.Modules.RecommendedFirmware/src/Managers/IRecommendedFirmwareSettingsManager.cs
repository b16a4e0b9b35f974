using TelroTo.Common.Managers;
using TelroTo.Modules.RecommendedFirmware.Business.Models;

namespace TelroTo.Modules.RecommendedFirmware.Managers
{
    /// <summary>
    /// Loads and hands out the module's settings, read from their V1 XML form.
    /// </summary>
    public interface IRecommendedFirmwareSettingsManager : ISettingsManager<RecommendedFirmwareSettings, TelroTo.Modules.RecommendedFirmware.Managers.Models.Settings.Serialization.V1.RecommendedFirmwareSettings>
    {
    }
}
