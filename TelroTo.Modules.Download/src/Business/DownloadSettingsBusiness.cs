/*
 * Gives one entry point to both cleanup setting repositories: the Load methods ask each repository
 * to read in its settings, and the Get methods return what that repository currently holds.
 * Loading and reading are kept separate, so the caller decides when settings are refreshed.
 * Nothing here adds defaults, checks or caching of its own.
 */
using TelroTo.Common.Logging;
using TelroTo.Modules.Download.Business.Models;
using TelroTo.Modules.Download.Repositories;

namespace TelroTo.Modules.Download.Business
{
    public class DownloadSettingsBusiness : IDownloadSettingsBusiness
    {
        private readonly ILoggerHelper _logger;
        private readonly IDownloadModuleCleanupSettingRepository _downloadModuleCleanupSettingRepository;
        private readonly IDownloadCacheCleanupSettingRepository _downloadCacheCleanupSettingRepository;

        public DownloadSettingsBusiness(ILogHelperFactory logHelperFactory,
                                        IDownloadModuleCleanupSettingRepository downloadModuleCleanupSettingRepository,
                                        IDownloadCacheCleanupSettingRepository downloadCacheCleanupSettingRepository)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(DownloadSettingsBusiness));
            _downloadModuleCleanupSettingRepository = downloadModuleCleanupSettingRepository;
            _downloadCacheCleanupSettingRepository = downloadCacheCleanupSettingRepository;
        }

        /// <summary>
        /// Delegates straight to the repository, so any error raised while loading reaches the
        /// caller.
        /// </summary>
        public void LoadDownloadModuleCleanupSettings()
        {
            _downloadModuleCleanupSettingRepository.Load();
        }

        public void LoadDownloadCacheCleanupSettings()
        {
            _downloadCacheCleanupSettingRepository.Load();
        }

        /// <summary>
        /// Returns the repository's object as it is; no copy is made here.
        /// </summary>
        public DownloadModuleCleanupSettings GetDownloadModuleCleanupSettings()
        {
            return _downloadModuleCleanupSettingRepository.GetDownloadModuleCleanupSettings();
        }

        public DownloadCacheCleanupSettings GetDownloadCacheCleanupSettings()
        {
            return _downloadCacheCleanupSettingRepository.GetDownloadCacheCleanupSettings();
        }
    }
}
