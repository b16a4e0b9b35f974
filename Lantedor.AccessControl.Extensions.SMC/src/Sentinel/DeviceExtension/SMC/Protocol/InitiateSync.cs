using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Opens a synchronisation session on the unit; the answer is the session id.
    /// </summary>
    public static class InitiateSync
    {
        public static IRequestWithResponseParser<int> Create()
            => new Request<int>(DateTime.UtcNow, Method.Post, "/Sync/Initiate", RequestSettings.Default, XmlValueParsers.Int32);
    }
}
