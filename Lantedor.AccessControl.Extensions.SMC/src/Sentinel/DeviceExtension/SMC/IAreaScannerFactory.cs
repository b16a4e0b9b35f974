/*
 * Declares an asynchronous, cancellable factory for area scanners.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System.Threading;
    using System.Threading.Tasks;

    using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;

    /// <summary>
    ///     Factory for <see cref="IAreaScanner"/>.
    /// </summary>
    public interface IAreaScannerFactory
    {
        /// <summary>
        /// The token is its only input, so no other scan results are needed first.
        /// </summary>
        Task<IAreaScanner> CreateAsync(CancellationToken token);
    }
}
