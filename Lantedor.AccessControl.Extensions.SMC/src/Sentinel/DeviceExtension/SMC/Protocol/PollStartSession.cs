using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Opens a live-event session on the unit. A manually enrolled unit is told so; local event tracing is
    /// asked for only when the role's licence allows it.
    /// </summary>
    public static class PollStartSession
    {
        public static IRequestWithResponseParser<SessionInformation> Create(bool manuallyEnrolling, bool includeTrace)
            => new Request<SessionInformation>(DateTime.UtcNow, Method.Post,
                "/Events/Session?manual=" + (manuallyEnrolling ? "true" : "false") + "&trace=" + (includeTrace ? "true" : "false"),
                RequestSettings.Default, new XmlSerializerParser<SessionInformation>());
    }
}
