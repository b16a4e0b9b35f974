/*
 * Looks up downloads held by the download manager and, on reads, asks the download helper whether
 * the download's files are actually present. Add, remove and list calls go straight to the
 * manager. Both GetDownload overloads return null for anything the helper does not report as
 * downloaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelroTo.Common.Logging;
using TelroTo.Modules.Download.Business.Models;
using TelroTo.Modules.Download.Helpers;
using TelroTo.Modules.Download.Managers;

namespace TelroTo.Modules.Download.Repositories
{
    public class DownloadRepository : IDownloadRepository
    {
        #region Private Properties
        private readonly ILoggerHelper _logger;

        private readonly IDownloadManager _downloadManager;
        private readonly IDownloadHelper _downloadHelper;
        #endregion

        #region Constructors
        public DownloadRepository(ILogHelperFactory logHelperFactory, IDownloadManager downloadManager, IDownloadHelper downloadHelper)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(DownloadRepository));
            _downloadManager = downloadManager;
            _downloadHelper = downloadHelper;
        }
        #endregion

        #region Methods

        #region Public
        public void AddOrReplaceExistingDownload(Business.Models.Download download)
        {
            _downloadManager.AddOrReplaceExisting(download);
        }

        public Business.Models.Download AddOrGetExistingDownload(Business.Models.Download download)
        {
            return _downloadManager.AddOrGetExisting(download);
        }

        public bool RemoveDownload(int id)
        {
            return _downloadManager.Remove(id);
        }

        /// <summary>
        /// Returns null in two cases that the caller cannot tell apart: no entry has this id, or
        /// the helper reports the entry as not downloaded.
        /// </summary>
        public Business.Models.Download GetDownload(int id)
        {
            Business.Models.Download download = _downloadManager.GetSingle(id);

            if (download == null)
                return null;

            if (!_downloadHelper.IsDownloaded(download))
                return null;

            return download;
        }

        public Business.Models.Download GetDownload(string downloadUrl, string downloadName)
        {
            Business.Models.Download cachedDownload;

            // A non-blank URL takes priority, and the name is used only when the URL is null,
            // empty or whitespace; for example ("", "pack") searches by the name "pack".
            if (!string.IsNullOrWhiteSpace(downloadUrl))
            {
                // Case-insensitive match; if several entries share the URL, only the first is
                // used.
                cachedDownload = _downloadManager.GetMultiple(x => x.DownloadUrl.Equals(downloadUrl, StringComparison.InvariantCultureIgnoreCase))?.FirstOrDefault();

            }
            else
            {
                cachedDownload = _downloadManager.GetMultiple(x => x.Name.Equals(downloadName, StringComparison.InvariantCultureIgnoreCase))?.FirstOrDefault();
            }

            if (cachedDownload != null)
                return GetDownload(cachedDownload.Id);

            // No stored entry matched, so a throwaway Download of type None is built only to ask
            // the helper whether files for this URL and name exist; if so, it is returned without
            // being added to the manager.
            var download = new Business.Models.Download
            {
                Type = GpackType.None,
                DownloadUrl = downloadUrl,
                Name = downloadName
            };

            if (_downloadHelper.IsDownloaded(download))
            {
                return download;
            }

            return null;
        }

        public IEnumerable<Business.Models.Download> GetDownloads(Func<Business.Models.Download, bool> selector = null)
        {
            return _downloadManager.GetMultiple(selector);
        }
        #endregion
        #endregion
    }
}
