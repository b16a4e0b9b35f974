/*
 * Builds a PUT request, timestamped in UTC, whose XML body holds the given areas as a list named
 * Areas, sent to the session's mapped sync path.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Sends the areas of a synchronisation session.</summary>
    public static class ConfigureArea
    {
        public static IRequest Create<T>(IEnumerable<T> areas, SyncContext sync)
            => new RequestWithXmlBody(DateTime.UtcNow, Method.Put, sync.MapUri("/Areas/Sync?"), RequestSettings.Default, ProtocolXml.List("Areas", areas));
    }
}
