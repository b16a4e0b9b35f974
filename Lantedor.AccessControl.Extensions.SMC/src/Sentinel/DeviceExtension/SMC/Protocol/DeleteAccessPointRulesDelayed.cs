using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Marks every AccessPointRules entry of the unit for deletion at the end of the synchronisation session; what the session sends again is kept.
    /// </summary>
    public static class DeleteAccessPointRulesDelayed
    {
        public static IRequest Create(SyncContext sync)
            => new Request(DateTime.UtcNow, Method.Delete, sync.MapUri("/AccessPointRules/Sync?delayed=true&"), RequestSettings.Default);
    }
}
