using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol.Requests
{
    /// <summary>
    /// Reads the version of the security roll-up installed on the unit.
    /// </summary>
    public static class GetSecurityRollupVersion
    {
        public static IRequestWithResponseParser<string> Create()
            => new Request<string>(DateTime.UtcNow, Method.Get, "/Controller/SecurityRollupVersion", RequestSettings.Default, XmlValueParsers.Text);
    }
}
