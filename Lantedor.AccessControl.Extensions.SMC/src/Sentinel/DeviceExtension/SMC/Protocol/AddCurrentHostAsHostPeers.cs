using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Adds the host that sends the request to the unit's list of managing hosts.
    /// </summary>
    public static class AddCurrentHostAsHostPeers
    {
        public static IRequest Create()
            => new Request(DateTime.UtcNow, Method.Post, "/HostPeers/AddCurrent", RequestSettings.Default);
    }
}
