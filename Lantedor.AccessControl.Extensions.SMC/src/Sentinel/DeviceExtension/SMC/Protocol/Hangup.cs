using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Ends a live-event session at the hang-up URI the unit gave when the session started.
    /// </summary>
    public static class Hangup
    {
        public static IRequest Create(string hangupUri)
            => new Request(DateTime.UtcNow, Method.Post, hangupUri, RequestSettings.Default.With(retryAttempts: 0));
    }
}
