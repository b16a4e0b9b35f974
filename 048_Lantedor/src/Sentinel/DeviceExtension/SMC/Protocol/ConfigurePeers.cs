using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Peer-to-peer set-up: the accounts peers log on with, and the connections to the other units.</summary>
    public static class ConfigurePeers
    {
        public static IRequest CreateManagedAccounts<T>(IEnumerable<T> accounts, SyncContext sync)
            => new RequestWithXmlBody(DateTime.UtcNow, Method.Put, sync.MapUri("/Peers/ManagedAccounts/Sync?"), RequestSettings.Default, ProtocolXml.List("ManagedAccounts", accounts));

        public static IRequest CreateP2PUnitConnections<T>(IEnumerable<T> unitConnections, SyncContext sync)
            => new RequestWithXmlBody(DateTime.UtcNow, Method.Put, sync.MapUri("/Peers/Connections/Sync?"), RequestSettings.Default, ProtocolXml.List("UnitConnections", unitConnections));
    }
}
