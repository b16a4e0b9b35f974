/*
 * Builds one PUT that sends every schedule of a session. ProtocolXml.List names each child after
 * T, the static type argument, not after each item's runtime type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Sends the schedules of a synchronisation session.</summary>
    public static class ConfigureSchedule
    {
        public static IRequest Create<T>(IEnumerable<T> schedules, SyncContext sync)
            => new RequestWithXmlBody(DateTime.UtcNow, Method.Put, sync.MapUri("/Schedules/Sync?"), RequestSettings.Default, ProtocolXml.List("Schedules", schedules));
    }
}
