using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Restarts the unit's logical model (doors, zones, rules) after a synchronisation.
    /// </summary>
    public static class RestartLogical
    {
        public static IRequest Create(SyncContext sync)
            => new Request(DateTime.UtcNow, Method.Post, sync.MapUri("/Logical/Restart?"), RequestSettings.Default);
    }
}
