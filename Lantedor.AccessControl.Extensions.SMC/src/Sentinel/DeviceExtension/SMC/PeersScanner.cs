/*
 * Works out the unit's peers and turns them into a group of managed accounts named Peers and a
 * list of peer connections. Peers is recomputed on each call, so the two results match only if the
 * directory does not change between them.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System.Linq;
    using Lantedor.AccessControl.Extensions.Talrorix.Configuration;
    using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;
    using Lantedor.Sentinel.DeviceExtension.SMC.Documents.Security;
    using Lantedor.Sentinel.DeviceExtension.SMC.Documents.Security.ManagedAccounts;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Microsoft.FSharp.Core;

    /// <summary>
    /// The unit's peers for peer-to-peer operation: the other SMC units of the directory (extension type 8),
    /// and the accounts the unit lets them log on with (their own credentials). Without peer-to-peer
    /// synchronisation the unit has no peer.
    /// </summary>
    public sealed class PeersScanner : IPeersScanner
    {
        /// <summary>
        /// Name of the account group that GetAccounts fills.
        /// </summary>
        public const string PeersGroup = "Peers";

        private readonly IDatastoreProxy m_proxy;
        private readonly IBOAccessControlUnit m_unit;
        private readonly P2PConfig m_config;
        private readonly IAuthenticationInfoAccessor m_authentication;

        public PeersScanner(IDatastoreProxy proxy, IBOAccessControlUnit unit, P2PConfig config, IAuthenticationInfoAccessor authentication)
        {
            m_proxy = proxy;
            m_unit = unit;
            m_config = config;
            m_authentication = authentication;
        }

        private IBOAccessControlUnit[] Peers()
            => m_config?.SyncEnabled != true
                ? new IBOAccessControlUnit[0]
                : m_proxy.EntityManager.GetEntityList(EntityType.Unit)
                    .Select(g => m_proxy.EntityManager.GetEntity<IBOAccessControlUnit>(g))
                    .Where(u => u != null && u.ExtensionType == 8 && u.EntityGuid != m_unit.EntityGuid)
                    .ToArray();

        public AccountGroupPatch GetAccounts()
            => new AccountGroupPatch(
                Peers()
                    .Select(p => m_authentication.GetAuthenticationInfo(p.SpecificExtensionXml))
                    .Where(a => a != null && !string.IsNullOrEmpty(a.Username))
                    .Select(a => new ManagedAccount(a.Username, a.Password == null ? FSharpOption<string>.None : FSharpOption<string>.Some(a.Password), new CertificateId[0], false, false, "Peer " + a.SerialNumber))
                    .ToArray(),
                PeersGroup);

        public P2PUnitConnections GetConnections()
            => new P2PUnitConnections(Peers().Select(p => new UnitConnection(p.EntityGuid, p.Name)).ToArray());
    }
}
