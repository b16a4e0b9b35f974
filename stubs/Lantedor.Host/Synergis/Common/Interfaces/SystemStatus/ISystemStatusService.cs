// Stand-in for the host workspace's system status service (holds the system status provider types of the modules).
using System;
using Lantedor.Workspace.Services;

namespace Lantedor.Synergis.Common.Interfaces.SystemStatus
{
    public interface ISystemStatusService : IService
    {
        void RegisterProvider(Type providerType);

        void UnregisterProvider(Type providerType);
    }
}
