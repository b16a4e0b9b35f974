using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Removes every host from the unit's list of hosts allowed to manage it (take-over of a unit).
    /// </summary>
    public static class ClearHostPeers
    {
        public static IRequest Create()
            => new Request(DateTime.UtcNow, Method.Delete, "/HostPeers", RequestSettings.Default);
    }
}
