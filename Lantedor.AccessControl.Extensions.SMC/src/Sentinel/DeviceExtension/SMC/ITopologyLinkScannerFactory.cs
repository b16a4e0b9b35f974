/*
 * Declares an asynchronous, cancellable factory for topology link scanners.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;

    /// <summary>
    ///     Factory for <see cref="ITopologyLinkScanner"/>.
    /// </summary>
    public interface ITopologyLinkScannerFactory
    {
        /// <summary>
        /// The areas are a required argument, so this can only be called once area data is
        /// available.
        /// </summary>
        Task<ITopologyLinkScanner> CreateAsync(IEnumerable<Area> areas, CancellationToken cancellationToken);
    }
}
