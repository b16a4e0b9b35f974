// Stand-in for the host workspace's contextual actions service.
using System;
using Lantedor.Platform.Interfaces.ContextualActions;
using Lantedor.Workspace.Services;

namespace Lantedor.Platform.Interfaces.Services
{
    public interface IContextualActionsService : IService
    {
        void Register(IContextualAction action);

        void Unregister(IContextualAction action);

        void Register(IContextualActionGroup group);

        void Unregister(IContextualActionGroup group);
    }
}
