using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Sets the UDP port the unit answers discovery on.
    /// </summary>
    public static class SetDiscoveryPort
    {
        public static IRequest Create(int port)
            => new Request(DateTime.UtcNow, Method.Put, "/Network/DiscoveryPort/Set?value=" + port, RequestSettings.Default);
    }
}
