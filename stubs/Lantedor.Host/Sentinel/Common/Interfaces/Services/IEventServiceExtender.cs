// Stand-in for the host platform's extender of the event service.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.Services
{
    public interface IEventServiceExtender
    {
        void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace);
    }
}
