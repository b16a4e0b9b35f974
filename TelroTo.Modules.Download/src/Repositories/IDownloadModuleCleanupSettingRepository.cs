/*
 * Same shape as the cache cleanup repository, but for DownloadModuleCleanupSettings.
 */
using TelroTo.Modules.Download.Business.Models;

namespace TelroTo.Modules.Download.Repositories
{
    public interface IDownloadModuleCleanupSettingRepository
    {
        void Load();

        DownloadModuleCleanupSettings GetDownloadModuleCleanupSettings();
    }
}
