using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Reads the unit's hardware platform name.
    /// </summary>
    public static class GetHardwarePlatform
    {
        public static IRequestWithResponseParser<string> Create()
            => new Request<string>(DateTime.UtcNow, Method.Get, "/Controller/HardwarePlatform", RequestSettings.Default, XmlValueParsers.Text);
    }
}
