using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Closes a synchronisation session; a blocking finalize answers only once the unit has applied the new database.
    /// </summary>
    public static class FinalizeSync
    {
        public static IRequest Create(SyncContext sync, bool blocking)
            => new Request(DateTime.UtcNow, Method.Post, sync.MapUri("/Sync/Finalize?blocking=" + (blocking ? "true" : "false") + "&"), RequestSettings.Default.With(timeout: TimeSpan.FromMinutes(5)));
    }
}
