// Stand-in for the host workspace's event service.
using System;
using Lantedor.Workspace.Services;

namespace Lantedor.Sentinel.Common.Interfaces.Services
{
    public interface IEventService : IService
    {
        void RegisterEventExtender(IEventServiceExtender extender);

        void UnregisterEventExtender(IEventServiceExtender extender);
    }
}
