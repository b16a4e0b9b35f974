using System;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    /// <summary>
    /// The host-side stores shared by the role's units: built once at start (<see cref="InitializationComplete"/>),
    /// then handed out to one unit at a time for synchronisation.
    /// </summary>
    public interface IStoresProvider
    {
        Task InitializationComplete { get; }

        /// <summary>Raised while the provider is busy for a caller, so that the caller can keep its session alive.</summary>
        event Action ActivityCallback;

        Task<ISyncHandle> GetSyncHandle(string unitSerialNumber);
    }
}
