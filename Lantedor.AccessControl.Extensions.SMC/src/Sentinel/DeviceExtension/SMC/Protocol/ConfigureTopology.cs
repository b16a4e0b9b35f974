using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Sends how the unit's devices are linked to one another (topology) in a synchronisation session.</summary>
    public static class ConfigureTopology
    {
        public static IRequest Create(IEnumerable<TopologyLink> links, SyncContext sync)
            => new RequestWithXmlBody(DateTime.UtcNow, Method.Put, sync.MapUri("/Topology/Sync?"), RequestSettings.Default, ProtocolXml.List("Topology", links));
    }
}
