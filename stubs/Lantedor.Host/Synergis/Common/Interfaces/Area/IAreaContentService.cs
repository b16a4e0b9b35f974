// Stand-in for the host workspace's area content service.
using System;
using Lantedor.Workspace.Services;

namespace Lantedor.Synergis.Common.Interfaces.Area
{
    public interface IAreaContentService : IService
    {
        void RegisterCommandHandler(IAreaContentCommandHandler handler);

        void UnregisterCommandHandler(IAreaContentCommandHandler handler);
    }
}
