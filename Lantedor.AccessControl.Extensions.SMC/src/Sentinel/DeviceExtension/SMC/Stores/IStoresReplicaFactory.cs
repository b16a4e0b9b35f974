using System.Threading.Tasks;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Stores
{
    /// <summary>Builds the role's replica of the stores (once, when the stores provider starts).</summary>
    public interface IStoresReplicaFactory
    {
        Task<IStoresReplica> CreateAsync();
    }
}
