/*
 * Declares an asynchronous factory for interface module scanners; unlike several sibling
 * factories, it takes no cancellation token.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;

    /// <summary>
    ///     Factory for <see cref="IInterfaceModuleScanner"/>.
    /// </summary>
    public interface IInterfaceModuleScannerFactory
    {
        System.Threading.Tasks.Task<IInterfaceModuleScanner> CreateAsync();
    }
}
