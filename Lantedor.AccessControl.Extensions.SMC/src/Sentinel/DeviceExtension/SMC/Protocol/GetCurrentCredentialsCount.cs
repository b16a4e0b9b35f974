using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Reads how many credentials the unit holds now.
    /// </summary>
    public static class GetCurrentCredentialsCount
    {
        public static IRequestWithResponseParser<int> Create()
            => new Request<int>(DateTime.UtcNow, Method.Get, "/Capacity/CurrentCredentials", RequestSettings.Default, XmlValueParsers.Int32);
    }
}
