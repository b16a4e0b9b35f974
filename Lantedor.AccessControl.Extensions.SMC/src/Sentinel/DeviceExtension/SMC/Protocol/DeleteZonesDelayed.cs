using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Marks every Zones entry of the unit for deletion at the end of the synchronisation session; what the session sends again is kept.
    /// </summary>
    public static class DeleteZonesDelayed
    {
        public static IRequest Create(SyncContext sync)
            => new Request(DateTime.UtcNow, Method.Delete, sync.MapUri("/Zones/Sync?delayed=true&"), RequestSettings.Default);
    }
}
