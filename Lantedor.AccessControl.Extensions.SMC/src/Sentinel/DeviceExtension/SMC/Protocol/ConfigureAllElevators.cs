using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Replaces the elevators of the unit in a synchronisation session.</summary>
    public static class ConfigureAllElevators
    {
        public static IRequest Create<T>(IEnumerable<T> elevators, SyncContext sync)
            => new RequestWithXmlBody(DateTime.UtcNow, Method.Put, sync.MapUri("/Elevators/Sync?"), RequestSettings.Default, ProtocolXml.List("Elevators", elevators));
    }
}
