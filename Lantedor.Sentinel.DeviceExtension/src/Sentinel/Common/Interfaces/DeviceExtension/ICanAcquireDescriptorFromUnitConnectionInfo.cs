// A descriptor that gives the connection information of its unit and takes in what discovery found.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface ICanAcquireDescriptorFromUnitConnectionInfo
    {
        IUnitConnectionInfo GetConnectionInfo(ConnectionInfoOutOfDescriptor extraInfo);

        IDeviceExtensionDescriptor MergeDiscoveryInformation(IDeviceExtensionDescriptor fromDiscovery);

        /// <summary>Asks the unit itself for its descriptor.</summary>
        System.Threading.Tasks.Task<IDeviceExtensionDescriptor> GetDescriptorAsync(IUnitConnectionInfo connectionInfo);
    }
}
