using System.Threading.Tasks;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Stores
{
    /// <summary>
    /// The replica kept in the role's database. The database tables of the stores are not in this tree: the
    /// replica starts empty (no page), so units are sent no store page until one is added.
    /// </summary>
    public sealed class StoresSQLReplicaFactory : IStoresReplicaFactory
    {
        public Task<IStoresReplica> CreateAsync() => Task.FromResult<IStoresReplica>(StoresReplica.Empty);
    }
}
