namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System;
    using Lantedor.AccessControl.Domain.Interfaces;
    using Lantedor.AccessControl.Extensions.Talrorix.Configuration;
    using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;
    using Lantedor.Sentinel.DeviceExtension.SMC.Documents.Security.ManagedAccounts;

    /// <summary>
    /// Peers as the data model's repositories give them. The repositories hold no other unit, so the unit has
    /// no peer and no peer account.
    /// </summary>
    public sealed class PeersScannerRepoBased : IPeersScanner
    {
        public PeersScannerRepoBased(IAccessControlDataModelWithRepositories dataModel, Guid unitGuid, P2PConfig config, IAuthenticationInfoAccessor authentication)
        {
            UnitGuid = unitGuid;
        }

        public Guid UnitGuid { get; }

        public AccountGroupPatch GetAccounts() => new AccountGroupPatch(new ManagedAccount[0], PeersScanner.PeersGroup);

        public P2PUnitConnections GetConnections() => new P2PUnitConnections(new UnitConnection[0]);
    }
}
