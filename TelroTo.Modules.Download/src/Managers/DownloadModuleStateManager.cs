/*
 * Lets one download request at a time hold the download module, using the holder's id and a state
 * of None, Waiting or Downloading, all guarded by one lock. LegacySetProxyLock reserves a free
 * module in Waiting for five minutes. SetProxyLock then moves the reservation holder to
 * Downloading, or takes a module that has no holder directly. An expired Waiting reservation is
 * dropped on the next attempt. Downloading is left only through Reset.
 */
using System;
using TelroTo.Modules.Download.Business.Models;

namespace TelroTo.Modules.Download.Managers
{
    public class DownloadModuleStateManager : IDownloadModuleStateManager
    {
        private Guid? _currentDownloadRequestId;
        private DownloadModuleState _downloadModuleState;
        /// <summary>
        /// Read only while the state is Waiting, so InternalReset can leave it unchanged.
        /// </summary>
        private DateTime _lockExpirationDate;
        /// <summary>
        /// Makes each read and change of the three fields above happen as one step across threads.
        /// </summary>
        private readonly object _lock;

        public DownloadModuleStateManager()
        {
            _lock = new object();
        }

        public bool SetProxyLock(Guid downloadRequestId)
        {
            lock (_lock)
            {
                if (_downloadModuleState == DownloadModuleState.Downloading)
                {
                    return false;
                }

                // Example: a legacy lock for A taken at time t expires at t+5 min. SetProxyLock(B)
                // at t+2 fails, but at t+6 the reservation is cleared and B takes the module.
                if (_downloadModuleState == DownloadModuleState.Waiting && DateTime.UtcNow >= _lockExpirationDate)
                {
                    InternalReset();
                }

                if (!_currentDownloadRequestId.HasValue)
                {
                    _currentDownloadRequestId = downloadRequestId;
                    _downloadModuleState = DownloadModuleState.Downloading;
                    return true;
                }

                // Promotes the holder of a legacy reservation from Waiting to Downloading; any
                // other id is refused.
                if (_currentDownloadRequestId.Value == downloadRequestId)
                {
                    _downloadModuleState = DownloadModuleState.Downloading;
                    return true;
                }

                return false;
            }
        }
     
        public bool LegacySetProxyLock(Guid downloadRequestId)
        {
            lock (_lock)
            {
                if (_downloadModuleState == DownloadModuleState.Downloading)
                {
                    return false;
                }

                if (_downloadModuleState == DownloadModuleState.Waiting && DateTime.UtcNow >= _lockExpirationDate)
                {
                    InternalReset();
                }

                // Only a free module can be reserved; a live Waiting reservation refuses even its
                // own id.
                if (_downloadModuleState == DownloadModuleState.None)
                {
                    _currentDownloadRequestId = downloadRequestId;
                    _downloadModuleState = DownloadModuleState.Waiting;
                    _lockExpirationDate = DateTime.UtcNow.AddMinutes(5);
                    return true;
                }

                return false;
            }
        }

        public void Reset()
        {
            lock (_lock)
            {
                InternalReset();
            }
        }

        private void InternalReset()
        {
            _currentDownloadRequestId = null;
            _downloadModuleState = DownloadModuleState.None;
        }
    }
}
