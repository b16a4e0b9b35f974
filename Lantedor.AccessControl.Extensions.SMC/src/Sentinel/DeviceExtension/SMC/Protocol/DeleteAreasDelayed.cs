using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Marks every Areas entry of the unit for deletion at the end of the synchronisation session; what the session sends again is kept.
    /// </summary>
    public static class DeleteAreasDelayed
    {
        /// <summary>Outside a session's scoping: every Areas entry not sent again before the unit finalises.</summary>
        public static IRequest Create()
            => new Request(DateTime.UtcNow, Method.Delete, "/Areas/Sync?delayed=true", RequestSettings.Default);

        public static IRequest Create(SyncContext sync)
            => new Request(DateTime.UtcNow, Method.Delete, sync.MapUri("/Areas/Sync?delayed=true&"), RequestSettings.Default);
    }
}
