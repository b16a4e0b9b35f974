/*
 * Declares internal contracts for reaching device data: a factory that builds a connected device
 * accessor from a devices model and interfaces.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using Lantedor.AccessControl.Extensions.Talrorix;
    using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;

    internal interface IDeviceAccessorFactory
    {
        Lantedor.Sentinel.DeviceExtension.SMC.HardwareRepositories.ConnectedDeviceAccessor Create(
            Lantedor.Sentinel.DeviceExtension.SMC.Protocol.SMCDevicesModel devices,
            Lantedor.Sentinel.DeviceExtension.SMC.Protocol.SMCInterface[] interfaces);
    }

    /// <summary>
    /// Groups three device-facing services so that callers receive them as one dependency.
    /// </summary>
    interface IDeviceAccessors
    {
        IExposeDeviceExtensions ExposeDeviceExtensions { get; }
        IDeviceRepository DeviceRepository { get; }
        IDeviceDescriptorRepository DescriptorRepository { get; }
    }
}
