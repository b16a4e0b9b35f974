/*
 * Declares an asynchronous factory for IoZone scanners, created with no arguments and no
 * cancellation token.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;

    /// <summary>
    ///     Factory for <see cref="IIoZoneScanner" />.
    /// </summary>
    public interface IIoZoneScannerFactory
    {
        System.Threading.Tasks.Task<IIoZoneScanner> CreateAsync();
    }
}
