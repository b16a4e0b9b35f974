// Gives the descriptor of the unit an extension drives.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface IDescriptorProvider
    {
        IDeviceExtensionDescriptor DeviceExtensionDescriptor { get; }
    }
}
