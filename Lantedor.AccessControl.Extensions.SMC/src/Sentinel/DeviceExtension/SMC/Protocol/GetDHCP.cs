using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Tells whether the unit takes its address by DHCP.
    /// </summary>
    public static class GetDHCP
    {
        public static IRequestWithResponseParser<bool> Create()
            => new Request<bool>(DateTime.UtcNow, Method.Get, "/Network/Dhcp", RequestSettings.Default, XmlValueParsers.Boolean);
    }
}
