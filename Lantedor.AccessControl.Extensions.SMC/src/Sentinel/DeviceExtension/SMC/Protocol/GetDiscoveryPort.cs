using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Reads the UDP port the unit answers discovery on.
    /// </summary>
    public static class GetDiscoveryPort
    {
        public static IRequestWithResponseParser<int> Create()
            => new Request<int>(DateTime.UtcNow, Method.Get, "/Network/DiscoveryPort", RequestSettings.Default, XmlValueParsers.Int32);
    }
}
