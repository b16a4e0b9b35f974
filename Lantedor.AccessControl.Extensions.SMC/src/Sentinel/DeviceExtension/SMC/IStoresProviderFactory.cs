using System.Threading.Tasks;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    /// <summary>Gives the role's stores provider (one a role, created on first use).</summary>
    public interface IStoresProviderFactory
    {
        Task<IStoresProvider> Create();
    }
}
