/*
 * Declares an asynchronous factory for zone scanners.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System.Threading;
    using System.Threading.Tasks;

    using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;

    /// <summary>
    ///     Factory for <see cref="IZoneScanner"/>.
    /// </summary>
    public interface IZoneScannerFactory
    {
        /// <summary>
        /// The token is the only input, so no earlier scan results are needed.
        /// </summary>
        Task<IZoneScanner> CreateAsync(CancellationToken cancellationToken);
    }
}
