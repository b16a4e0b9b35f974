/*
 * Passes proxy lock and reset calls straight through to the module state manager and returns its
 * results unchanged. The two lock methods, keyed by a download request id, differ only in which
 * manager method they call.
 */
using System;
using TelroTo.Modules.Download.Managers;

namespace TelroTo.Modules.Download.Repositories
{
    public class DownloadModuleStateRepository : IDownloadModuleStateRepository
    {
        #region Private Properties
        private readonly IDownloadModuleStateManager _downloadModuleStateManager;
        #endregion

        #region Constructors
        public DownloadModuleStateRepository(IDownloadModuleStateManager downloadModuleStateManager)
        {
            _downloadModuleStateManager = downloadModuleStateManager;
        }
        #endregion

        #region Methods

        #region Public
        /// <summary>
        /// The bool is the manager's answer for this request id; this class adds no check of its
        /// own.
        /// </summary>
        public bool SetProxyLock(Guid downloadRequestId)
        {
            return _downloadModuleStateManager.SetProxyLock(downloadRequestId);
        }

        public bool LegacySetProxyLock(Guid downloadRequestId)
        {
            return _downloadModuleStateManager.LegacySetProxyLock(downloadRequestId);
        }

        public void Reset()
        {
            _downloadModuleStateManager.Reset();
        }
        #endregion
        #endregion
    }
}
