/*
 * Builds the PUT requests of a synchronisation session that send the peer log-on accounts and the
 * unit connections. Each is one unformatted XML document, sent to a path mapped by the session's
 * SyncContext.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Peer-to-peer set-up: the accounts peers log on with, and the connections to the other units.</summary>
    public static class ConfigurePeers
    {
        /// <summary>
        /// ProtocolXml writes the patch at depth 0 under a ManagedAccounts root, with its public
        /// properties as child elements.
        /// </summary>
        public static IRequest CreateManagedAccounts(Lantedor.Sentinel.DeviceExtension.SMC.Documents.Security.ManagedAccounts.AccountGroupPatch accounts, SyncContext sync)
            => new RequestWithXmlBody(DateTime.UtcNow, Method.Put, sync.MapUri("/Peers/ManagedAccounts/Sync?"), RequestSettings.Default,
                ProtocolXml.Element("ManagedAccounts", accounts, 0).ToString(System.Xml.Linq.SaveOptions.DisableFormatting));

        /// <summary>
        /// This has the same shape as the accounts request. Only the path and the UnitConnections
        /// root name differ.
        /// </summary>
        public static IRequest CreateP2PUnitConnections(Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization.P2PUnitConnections unitConnections, SyncContext sync)
            => new RequestWithXmlBody(DateTime.UtcNow, Method.Put, sync.MapUri("/Peers/Connections/Sync?"), RequestSettings.Default,
                ProtocolXml.Element("UnitConnections", unitConnections, 0).ToString(System.Xml.Linq.SaveOptions.DisableFormatting));
    }
}
