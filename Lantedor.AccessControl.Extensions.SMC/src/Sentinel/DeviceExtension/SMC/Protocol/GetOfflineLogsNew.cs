using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Asks the unit for the next chunk of offline logs; the answer is the chunk's URI, empty when no log is left.
    /// </summary>
    public static class GetOfflineLogsNew
    {
        public static IRequestWithResponseParser<string> Create()
            => new Request<string>(DateTime.UtcNow, Method.Post, "/OfflineLogs/New", RequestSettings.Default, XmlValueParsers.Text);
    }
}
