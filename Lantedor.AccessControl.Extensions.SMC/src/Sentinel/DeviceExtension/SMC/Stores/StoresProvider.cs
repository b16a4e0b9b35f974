using System;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Stores
{
    /// <summary>
    /// The role's stores: ready once the replica is built; each unit synchronising gets a handle on it.
    /// </summary>
    public sealed class StoresProvider : IStoresProvider
    {
        private readonly Task<IStoresReplica> m_replica;

        public StoresProvider(Task<IStoresReplica> replica)
        {
            m_replica = replica;
        }

        public Task InitializationComplete => m_replica;

        public event Action ActivityCallback;

        public async Task<ISyncHandle> GetSyncHandle(string unitSerialNumber)
        {
            ActivityCallback?.Invoke();
            var replica = await m_replica.ConfigureAwait(false);
            ActivityCallback?.Invoke();
            return new SyncHandle(replica, unitSerialNumber);
        }
    }
}
