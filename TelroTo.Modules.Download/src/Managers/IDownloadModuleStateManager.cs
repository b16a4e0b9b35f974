/*
 * Declares Guid-based lock setters returning bool and a Reset, matching the
 * IDownloadModuleStateRepository members.
 */
using System;

namespace TelroTo.Modules.Download.Managers
{
    public interface IDownloadModuleStateManager
    {
        bool SetProxyLock(Guid downloadRequestId);

        bool LegacySetProxyLock(Guid downloadRequestId);

        void Reset();
    }
}
