using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Restarts the unit. Sent once: the unit drops the connection while it restarts.
    /// </summary>
    public static class Reset
    {
        public static IRequest Create()
            => new Request(DateTime.UtcNow, Method.Post, "/Controller/Reset", RequestSettings.Default.With(retryAttempts: 0));
    }
}
