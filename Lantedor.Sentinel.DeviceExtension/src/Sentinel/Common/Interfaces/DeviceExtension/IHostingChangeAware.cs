// Told by the host when a role gains or loses the ownership of a unit.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface IHostingChangeAware
    {
        void OnOwnershipGained(IUnitConnectionInfo connectionInfo, IDeviceExtensionDescriptor descriptor);

        void OnOwnershipLost(IUnitConnectionInfo connectionInfo, IDeviceExtensionDescriptor descriptor);
    }
}
