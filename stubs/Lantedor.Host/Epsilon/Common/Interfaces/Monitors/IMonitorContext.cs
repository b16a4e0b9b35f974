// Stand-in for the host workspace's data context of the controls shown on a monitor (Lantedor.Epsilon.Common.Interfaces.Monitors.IMonitorContext).
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Epsilon.Common.Interfaces.Monitors
{
    public interface IMonitorContext
    {
        IWorkspace Workspace { get; }
    }
}
