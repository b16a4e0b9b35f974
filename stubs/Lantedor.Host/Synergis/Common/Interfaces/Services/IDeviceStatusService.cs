// Stand-in for the host workspace's device status service.
using System;
using Lantedor.Workspace.Services;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface IDeviceStatusService : IService
    {
        void RegisterDeviceStatus(IDeviceStatus status);

        void UnregisterDeviceStatus(IDeviceStatus status);
    }
}
