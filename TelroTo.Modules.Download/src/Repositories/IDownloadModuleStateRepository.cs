/*
 * Repository-level counterpart of IDownloadModuleStateManager with identical lock and Reset
 * members.
 */
using System;

namespace TelroTo.Modules.Download.Repositories
{
    public interface IDownloadModuleStateRepository
    {
        bool SetProxyLock(Guid downloadRequestId);

        bool LegacySetProxyLock(Guid downloadRequestId);

        void Reset();
    }
}
