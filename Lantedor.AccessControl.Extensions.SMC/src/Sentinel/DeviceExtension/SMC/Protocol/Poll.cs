using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>One long poll of the live-event session: answers the events that happened since the previous poll (sequence number), or none when the poll times out on the unit.</summary>
    public static class Poll
    {
        public static IRequestWithResponseParser<IReadOnlyList<global::SMC.Protocol.HostEvents.Live>> Create(string longPollUri, long sequenceNumber, Lantedor.Diagnostics.Logging.ILogger logger, int retryAttempts)
            => new Request<IReadOnlyList<global::SMC.Protocol.HostEvents.Live>>(DateTime.UtcNow, Method.Get,
                longPollUri + (longPollUri.Contains("?") ? "&" : "?") + "seq=" + sequenceNumber,
                RequestSettings.Default.With(poolName: "Poll", retryAttempts: retryAttempts, timeout: TimeSpan.FromSeconds(64)),
                new HostEventsParser<IReadOnlyList<global::SMC.Protocol.HostEvents.Live>>(global::SMC.Protocol.HostEvents.HostEvents.ParseLiveEvents, logger));
    }
}
