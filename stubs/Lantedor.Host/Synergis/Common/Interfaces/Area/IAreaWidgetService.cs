// Stand-in for the host workspace's area widget service.
using System;
using Lantedor.Workspace;
using Lantedor.Workspace.Services;

namespace Lantedor.Synergis.Common.Interfaces.Area
{
    public interface IAreaWidgetService : IService, IWorkspaceExtension
    {
        void RegisterAreaWidgetExtension(IAreaWidgetExtension extension);

        void UnregisterAreaWidgetExtension(IAreaWidgetExtension extension);
    }
}
