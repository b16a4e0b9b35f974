namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System.Threading.Tasks;

    using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;

    /// <summary>
    ///     Factory for <see cref="IDevicePropertiesScanner"/> instances.
    /// </summary>
    public interface IDevicePropertiesScannerFactory
    {
        /// <summary>
        ///     Creates a new <see cref="IDevicePropertiesScanner"/>.
        /// </summary>
        /// <returns>
        ///     A <see cref="IDevicePropertiesScanner"/> instance.
        /// </returns>
        Task<IDevicePropertiesScanner> CreateAsync();
    }
}
