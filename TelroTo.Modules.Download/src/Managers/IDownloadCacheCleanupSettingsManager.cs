using TelroTo.Common.Managers;

namespace TelroTo.Modules.Download.Managers
{
    /// <summary>
    /// Loads and hands out the download cache cleanup settings, read from their V1 XML form.
    /// </summary>
    public interface IDownloadCacheCleanupSettingsManager : ISettingsManager<Business.Models.DownloadCacheCleanupSettings, TelroTo.Modules.Download.Managers.Models.DownloadSettings.Serialization.V1.DownloadCacheCleanupSettings>
    {
    }
}
