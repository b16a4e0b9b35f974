namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System.Threading.Tasks;

    using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;

    /// <summary>
    ///     Factory for <see cref="IPeersScanner"/> instances.
    /// </summary>
    public interface IPeersScannerFactory
    {
        /// <summary>
        /// Takes no inputs and no cancellation token; creation is asynchronous.
        /// </summary>
        Task<IPeersScanner> CreateAsync();
    }
}
