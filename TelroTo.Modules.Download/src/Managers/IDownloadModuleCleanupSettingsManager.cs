using TelroTo.Common.Managers;

namespace TelroTo.Modules.Download.Managers
{
    /// <summary>
    /// Loads and hands out the download module cleanup settings, read from their V1 XML form.
    /// </summary>
    public interface IDownloadModuleCleanupSettingsManager : ISettingsManager<Business.Models.DownloadModuleCleanupSettings, TelroTo.Modules.Download.Managers.Models.DownloadSettings.Serialization.V1.DownloadModuleCleanupSettings>
    {
    }
}
