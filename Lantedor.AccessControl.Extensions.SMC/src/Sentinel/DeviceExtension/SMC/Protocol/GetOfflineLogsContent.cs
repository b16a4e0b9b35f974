using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Downloads one chunk of the unit's offline log (named by GetOfflineLogsNew): the events it holds.</summary>
    public static class GetOfflineLogsContent
    {
        public static IRequestWithResponseParser<IReadOnlyList<global::SMC.Protocol.HostEvents.AccessControlEvent>> Create(string chunkUri, Lantedor.Diagnostics.Logging.ILogger logger)
            => new Request<IReadOnlyList<global::SMC.Protocol.HostEvents.AccessControlEvent>>(DateTime.UtcNow, Method.Get, chunkUri, RequestSettings.Default,
                new HostEventsParser<IReadOnlyList<global::SMC.Protocol.HostEvents.AccessControlEvent>>(global::SMC.Protocol.HostEvents.HostEvents.ParseEvents, logger));
    }
}
