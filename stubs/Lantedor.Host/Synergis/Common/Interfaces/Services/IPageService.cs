// Stand-in for the host workspace's page service (opens tasks as pages).
using System;
using Lantedor.Epsilon.Common.Interfaces.Tasks;
using Lantedor.Workspace.Pages;
using Lantedor.Workspace.Services;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface IPageService : IService
    {
        bool CanExecuteTask(Guid taskType);

        IPage CreateTask(Guid taskType, Guid taskSubType, string name);

        IPage CreateTask(Guid taskType, Guid taskSubType, string name, ISubTaskExtension subTask);
    }
}
