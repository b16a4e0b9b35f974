using TelroTo.Modules.Download.Business.Models;

namespace TelroTo.Modules.Download.Business
{
    /// <summary>
    /// Provide methods to load and retrieve the Download module settings.
    /// </summary>
    public interface IDownloadSettingsBusiness
    {
        /// <summary>
        /// Each Load method is expected to run before the matching Get method returns useful
        /// settings.
        /// </summary>
        void LoadDownloadModuleCleanupSettings();

        void LoadDownloadCacheCleanupSettings();
        
        /// <summary>
        /// Get the DownloadModuleCleanupSettings associated with the module.
        /// </summary>
        DownloadModuleCleanupSettings GetDownloadModuleCleanupSettings();

        /// <summary>
        /// Get the DownloadCacheCleanupSettings associated with the module.
        /// </summary>
        DownloadCacheCleanupSettings GetDownloadCacheCleanupSettings();
    }
}
