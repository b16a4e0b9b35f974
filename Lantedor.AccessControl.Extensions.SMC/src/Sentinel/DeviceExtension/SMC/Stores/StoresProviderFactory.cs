using System;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Stores
{
    /// <summary>Gives the role's one stores provider, built from the replica factory on first use.</summary>
    public sealed class StoresProviderFactory : IStoresProviderFactory
    {
        private readonly Lazy<StoresProvider> m_provider;

        public StoresProviderFactory(IStoresReplicaFactory replicaFactory)
        {
            m_provider = new Lazy<StoresProvider>(() => new StoresProvider(replicaFactory.CreateAsync()));
        }

        public Task<IStoresProvider> Create() => Task.FromResult<IStoresProvider>(m_provider.Value);
    }
}
