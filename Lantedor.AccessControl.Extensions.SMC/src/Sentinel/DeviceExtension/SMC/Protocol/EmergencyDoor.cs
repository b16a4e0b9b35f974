/*
 * Builds the bodiless POST commands for a door in emergency mode. Each one names the door by its
 * guid in the path and uses the low-latency settings, while the synchronisation requests use the
 * default ones.
 */
using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Commands to a door in emergency mode.
    /// </summary>
    public static class EmergencyDoor
    {
        /// <summary>
        /// The guid is interpolated in its default D form.
        /// </summary>
        public static IRequest GrantRex(Guid doorGuid)
            => new Request(DateTime.UtcNow, Method.Post, $"/Doors/{doorGuid}/Emergency/GrantRex", RequestSettings.LowLatency);

        public static IRequest KeepAlive(Guid doorGuid)
            => new Request(DateTime.UtcNow, Method.Post, $"/Doors/{doorGuid}/Emergency/KeepAlive", RequestSettings.LowLatency);

        public static IRequest UnlockPostpone(Guid doorGuid)
            => new Request(DateTime.UtcNow, Method.Post, $"/Doors/{doorGuid}/Emergency/UnlockPostpone", RequestSettings.LowLatency);

        public static IRequest Reset(Guid doorGuid)
            => new Request(DateTime.UtcNow, Method.Post, $"/Doors/{doorGuid}/Emergency/Reset", RequestSettings.LowLatency);
    }
}
