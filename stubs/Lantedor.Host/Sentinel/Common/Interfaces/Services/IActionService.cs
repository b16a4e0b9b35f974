// Stand-in for the host workspace's action service (action handlers and action editors).
using System;
using Lantedor.Workspace;
using Lantedor.Workspace.Services;

namespace Lantedor.Sentinel.Common.Interfaces.Services
{
    public interface IActionService : IService
    {
        void RegisterActionHandler(IActionHandler handler);

        void UnregisterActionHandler(IActionHandler handler);

        void RegisterActionConfigCtl(Type control);

        void UnregisterActionConfigCtl(Type control);

        void RegisterConditionalTriggerCtl(Type control);

        void UnregisterConditionalTriggerCtl(Type control);
    }
}
