using Lantedor.Sentinel.DeviceExtension.SMC.Documents.Security.ManagedAccounts;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// Reads the peer-to-peer setting of the unit: the accounts its peers log on with and the peers it connects to.
    /// </summary>
    public interface IPeersScanner
    {
        AccountGroupPatch GetAccounts();

        P2PUnitConnections GetConnections();
    }
}
