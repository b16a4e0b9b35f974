/*
 * Declares an asynchronous, cancellable factory that builds an access point group scanner.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System.Threading;
    using System.Threading.Tasks;

    using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;

    /// <summary>
    ///     Factory for <see cref="IAccessPointGroupScanner"/>.
    /// </summary>
    public interface IAccessPointGroupScannerFactory
    {
        /// <summary>
        /// The scanner it returns is the input the access rule scanner factory requires.
        /// </summary>
        Task<IAccessPointGroupScanner> CreateAsync(CancellationToken cancellationToken);
    }
}
