/*
 * Builds a PUT request, timestamped in UTC, whose XML body holds the given doors as a list named
 * Doors, sent to the session's mapped sync path.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Sends the doors of a synchronisation session.</summary>
    public static class ConfigureDoors
    {
        public static IRequest Create<T>(IEnumerable<T> doors, SyncContext sync)
            => new RequestWithXmlBody(DateTime.UtcNow, Method.Put, sync.MapUri("/Doors/Sync?"), RequestSettings.Default, ProtocolXml.List("Doors", doors));
    }
}
