// Finds units of one extension type on the network and reports each with a new descriptor.
using System;
using System.Net;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface IDeviceDiscovery : IDisposable
    {
        int DiscoveryPort { get; set; }

        event VoidDelegate<IDeviceExtensionDescriptor> OnUnitFound;

        /// <summary>Opens the discovery on the given local address; false when it cannot.</summary>
        bool Init(IPAddress oBindedToIPAddress, Guid? roleRestriction);

        /// <summary>Sends one discovery request; false when it could not be sent.</summary>
        bool TriggerDiscovery();
    }
}
