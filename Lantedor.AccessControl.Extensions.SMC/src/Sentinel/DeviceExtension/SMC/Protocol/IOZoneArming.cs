using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Arms or disarms an I/O zone of the unit.
    /// </summary>
    public static class IOZoneArming
    {
        public static IRequest CreateArm(Guid zoneGuid)
            => new Request(DateTime.UtcNow, Method.Post, $"/IoZones/{zoneGuid}/Arm", RequestSettings.LowLatency);

        public static IRequest CreateDisarm(Guid zoneGuid)
            => new Request(DateTime.UtcNow, Method.Post, $"/IoZones/{zoneGuid}/Disarm", RequestSettings.LowLatency);
    }
}
