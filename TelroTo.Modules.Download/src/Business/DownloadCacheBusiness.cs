/*
 * Deletes cached download files and their records once they are older than a configured number of
 * days, keeping the cache folders and the download repository in step. Cleanup walks every
 * recorded download, picks a day limit from its GpackType through the cache cleanup settings, and
 * deletes both file and record once the limit is reached. RemoveDeletedDownloads drops records
 * whose file is gone, RemoveUnknownDownloads deletes aged files in the shared folder that no
 * record matches by file name, and CleanupTempDownloadFolder ages out files in the online folder.
 * Failures on single items are logged and the loop moves on, so one locked file does not end a
 * pass.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TelroTo.Common.Logging;
using TelroTo.Modules.Download.Business.Models;
using TelroTo.Modules.Download.Exceptions;
using TelroTo.Modules.Download.Helpers;
using TelroTo.Modules.Download.Repositories;

namespace TelroTo.Modules.Download.Business
{
    using Download = TelroTo.Modules.Download.Business.Models.Download;

    public class DownloadCacheBusiness : IDownloadCacheBusiness
    {
        private readonly ILoggerHelper _logger;
        /// <summary>
        /// Supplies the two folder paths scanned here: the shared gpack folder for the cache and
        /// the online gpack folder for temp files.
        /// </summary>
        private readonly TelroTo.Business.Model.IUpdaterServiceParameters _updaterServiceParameters;
        private readonly IDownloadRepository _downloadRepository;
        /// <summary>
        /// Source of every day limit used below; it is read again for each item checked rather than
        /// once per pass.
        /// </summary>
        private readonly IDownloadCacheCleanupSettingRepository _downloadCacheCleanupSettingRepository;
        private readonly IDownloadHelper _downloadHelper;

        public DownloadCacheBusiness(ILogHelperFactory logHelperFactory,
            TelroTo.Business.Model.IUpdaterServiceParameters parameters,
            IDownloadRepository downloadRepository,
            IDownloadCacheCleanupSettingRepository downloadModuleCleanupSettingRepository,
            IDownloadHelper downloadHelper)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(DownloadCacheBusiness));
            _updaterServiceParameters = parameters;
            _downloadRepository = downloadRepository;
            _downloadCacheCleanupSettingRepository = downloadModuleCleanupSettingRepository;
            _downloadHelper = downloadHelper;
        }

        public Download GetDownload(int id)
        {
            return _downloadRepository.GetDownload(id);
        }

        public Download GetDownload(string downloadUrl, string downloadName)
        {
            return _downloadRepository.GetDownload(downloadUrl, downloadName);
        }

        /// <summary>
        /// A null selector is passed on to the repository unchanged, which is also how the cleanup
        /// methods here ask for all records.
        /// </summary>
        public IEnumerable<Download> GetDownloads(Func<Download, bool> selector = null)
        {
            return _downloadRepository.GetDownloads(selector);
        }

        /// <summary>
        /// Age is measured from UtcNow, which matches the UTC default of Download.Timestamp, and
        /// TotalDays is fractional. For example, a Firmware download stamped 7.2 days ago meets the
        /// default limit of 7 and is cleaned, while one stamped 6.9 days ago is kept.
        /// </summary>
        public void Cleanup()
        {
            IEnumerable<Download> downloads = _downloadRepository.GetDownloads(null);
            // A null list aborts the whole pass with an exception, unlike errors on single
            // downloads, which are only logged.
            if (downloads == null) throw new DownloadsNullException("downloads is null");

            foreach (Download download in downloads)
            {
                if ((DateTime.UtcNow - download.Timestamp).TotalDays >= GetDownloadExpiryDays(download.Type))
                {
                    Cleanup(download);
                }
            }
            _logger.TraceInformation("Completed download cache cleanup");
        }

        /// <summary>
        /// Does the reverse of Cleanup: files are left alone, and a record is removed when no file
        /// exists at the path the helper derives for it.
        /// </summary>
        public void RemoveDeletedDownloads()
        {
            IEnumerable<Download> downloads = _downloadRepository.GetDownloads(null);
            if (downloads == null) throw new DownloadsNullException("downloads is null");
            foreach (Download download in downloads)
            {
                // The try covers each download separately, so a bad path or a repository error
                // skips only that record.
                try
                {
                    if (!File.Exists(_downloadHelper.GetDownloadPath(download)))
                    {
                        _downloadRepository.RemoveDownload(download.Id);
                        _logger.TraceInformation("Removed deleted download Name=" + download.Name);
                    }
                }
                catch (Exception e)
                {
                    _logger.TraceError(e, "Failed to delete download metadata Name=" + download.Name);
                }
            }
            _logger.TraceInformation("Completed remove deleted Downloads cleanup");
        }

        /// <summary>
        /// A file in the shared folder is deleted only when both conditions hold: no record's
        /// DownloadUrl yields the same file name, and the file was created at least
        /// UnknownDownloadsExpiryDays ago (60 by default).
        /// </summary>
        public void RemoveUnknownDownloads()
        {
            // Only files directly in the folder are listed, not those in subfolders.
            string[] files = Directory.GetFiles(GetDownloadFolder());
            foreach (string filePath in files)
            {
                try
                {
                    string downloadFileName = _downloadHelper.GetFileName(filePath);
                    // Matching is by file name alone: the name taken from the path is compared
                    // with the name taken from each record's URL. The ?. makes a null repository
                    // result count as no match, and && means the creation time and settings are
                    // read only for unmatched files.
                    if (_downloadRepository.GetDownloads(x => downloadFileName.Equals(_downloadHelper.GetFileName(x.DownloadUrl)))?.FirstOrDefault() == null &&
                        (DateTime.UtcNow - File.GetCreationTimeUtc(filePath)).TotalDays >= _downloadCacheCleanupSettingRepository.GetDownloadCacheCleanupSettings().UnknownDownloadsExpiryDays)
                    {
                        File.Delete(filePath);
                        _logger.TraceInformation("Removed unknown download Name=" + downloadFileName);
                    }
                }
                catch (Exception e)
                {
                    string downloadFileName = _downloadHelper.GetFileName(filePath);
                    _logger.TraceError(e, "Failed to delete unknown download " + downloadFileName);
                }
            }
            _logger.TraceInformation("Completed removed unknown downloads cleanup");
        }

        /// <summary>
        /// Files here are aged by creation time alone, with no check against records;
        /// TempDownloadsExpiryDays defaults to 7.
        /// </summary>
        public void CleanupTempDownloadFolder()
        {
            string[] fileEntries = Directory.GetFiles(GetTempDownloadFolder());
            foreach (var filePath in fileEntries)
            {
                try
                {
                    string downloadFileName = _downloadHelper.GetFileName(filePath);
                    if ((DateTime.UtcNow - File.GetCreationTimeUtc(filePath)).TotalDays >= _downloadCacheCleanupSettingRepository.GetDownloadCacheCleanupSettings().TempDownloadsExpiryDays)
                    {
                        File.Delete(filePath);
                        _logger.TraceInformation("Removed temp download Name=" + downloadFileName);
                    }
                }
                catch (Exception e)
                {
                    string downloadFileName = _downloadHelper.GetFileName(filePath);
                    _logger.TraceError(e, "Failed to delete unknown download " + downloadFileName);
                }
            }
            _logger.TraceInformation("Completed temp download folder cleanup");
        }

        /// <summary>
        /// The file is deleted before the record. If the file is already missing, the record is
        /// kept and left for RemoveDeletedDownloads; if File.Delete throws, the record also stays
        /// and the error is logged.
        /// </summary>
        private void Cleanup(Download download)
        {
            try
            {
                string downloadPath = _downloadHelper.GetDownloadPath(download);
                if (File.Exists(downloadPath))
                {
                    File.Delete(downloadPath);
                    _downloadRepository.RemoveDownload(download.Id);
                    _logger.TraceInformation("Cleaned up download Name=" + download.Name);
                }
            }
            catch (Exception e)
            {
                _logger.TraceError(e, "Failed to delete download Name=" + download.Name);
            }
        }

        /// <summary>
        /// Sorts GpackType values into five groups, each with its own setting; any other value
        /// falls to UnknownDownloadsExpiryDays. With the defaults, mandatory types expire after 15
        /// days, the Security Center, product and Windows groups after 30, and Firmware after 7.
        /// </summary>
        private int GetDownloadExpiryDays(GpackType type)
        {
            switch (type)
            {
                case GpackType.LorleTro:
                case GpackType.LantedorSelfUpdater:
                case GpackType.SystemAvailabilityMonitor:
                case GpackType.StreamvaultControlPanel:
                    return _downloadCacheCleanupSettingRepository.GetDownloadCacheCleanupSettings().MandatoryDownloadsExpiryDays;
                case GpackType.SecurityCenterSr:
                case GpackType.SecurityCenterCu:
                    return _downloadCacheCleanupSettingRepository.GetDownloadCacheCleanupSettings().SecurityCenterDownloadsExpiryDays;
                case GpackType.SecurityCenterSdk:
                case GpackType.SecurityCenterMobile:
                case GpackType.Patroller:
                case GpackType.Talrorix:
                case GpackType.Plugin:
                    return _downloadCacheCleanupSettingRepository.GetDownloadCacheCleanupSettings().SecurityCenterProductsDownloadsExpiryDays;
                case GpackType.Windows:
                    return _downloadCacheCleanupSettingRepository.GetDownloadCacheCleanupSettings().WindowsDownloadsExpiryDays;
                case GpackType.Firmware:
                    return _downloadCacheCleanupSettingRepository.GetDownloadCacheCleanupSettings().FirmwareDownloadsExpiryDays;
                default:
                    return _downloadCacheCleanupSettingRepository.GetDownloadCacheCleanupSettings().UnknownDownloadsExpiryDays;
            }
        }

        /// <summary>
        /// The temp folder scanned by CleanupTempDownloadFolder is the online gpack path, while the
        /// cache folder used by RemoveUnknownDownloads is the shared gpack path.
        /// </summary>
        private string GetTempDownloadFolder()
        {
            return _updaterServiceParameters.OnlineGpackFolderPath;
        }

        private string GetDownloadFolder()
        {
            return _updaterServiceParameters.SharedGpackFolderPath;
        }
    }
}
