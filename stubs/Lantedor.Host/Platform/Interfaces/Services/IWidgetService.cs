// Stand-in for the host workspace's dashboard widget service.
using System;
using Lantedor.Workspace.Services;

namespace Lantedor.Platform.Interfaces.Services
{
    public interface IWidgetService : IService
    {
        void RegisterWidget(Type widgetType);

        void UnregisterWidget(Type widgetType);

        Lantedor.Platform.Interfaces.IWidgetCategory GetWidgetCategory(Guid categoryId);
    }
}
