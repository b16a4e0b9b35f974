/*
 * Stores and queries download requests keyed by Guid, forwarding every call to the download
 * request manager and returning its results unchanged.
 */
using System;
using System.Collections.Generic;
using TelroTo.Common.Logging;
using TelroTo.Modules.Download.Business.Models;
using TelroTo.Modules.Download.Managers;

namespace TelroTo.Modules.Download.Repositories
{
    public class DownloadRequestRepository : IDownloadRequestRepository
    {
        #region Private Properties
        private readonly ILoggerHelper _logger;

        private readonly IDownloadRequestManager _downloadRequestManager;
        #endregion

        #region Constructors
        public DownloadRequestRepository(ILogHelperFactory logHelperFactory, IDownloadRequestManager downloadRequestManager)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(DownloadRequestRepository));
            _downloadRequestManager = downloadRequestManager;
        }
        #endregion

        #region Methods

        #region Public
        public void AddOrReplaceExistingDownloadRequest(DownloadRequest downloadRequest)
        {
            _downloadRequestManager.AddOrReplaceExisting(downloadRequest);
        }

        /// <summary>
        /// The delegate is handed to the manager, which applies it to the request with this id and
        /// returns a request; what happens for an unknown id is up to the manager.
        /// </summary>
        public DownloadRequest UpdateDownloadRequest(Guid id, Action<DownloadRequest> updateDelegate)
        {
            return _downloadRequestManager.Update(id, updateDelegate);
        }

        public DownloadRequest GetDownloadRequest(Guid id)
        {
            return _downloadRequestManager.GetSingle(id);
        }

        /// <summary>
        /// A null selector is passed on as it is; the manager decides what that means.
        /// </summary>
        public IEnumerable<DownloadRequest> GetDownloadRequests(Func<DownloadRequest, bool> selector = null)
        {
            return _downloadRequestManager.GetMultiple(selector);
        }

        /// <summary>
        /// Returns the manager's answer to whether a request was removed.
        /// </summary>
        public bool RemoveDownloadRequest(Guid id)
        {
            return _downloadRequestManager.Remove(id);
        }
        #endregion
        #endregion
    }
}
