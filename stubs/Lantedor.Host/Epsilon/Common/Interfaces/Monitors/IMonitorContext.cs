// Stand-in for the host workspace's data context of the controls shown on a monitor (Lantedor.Epsilon.Common.Interfaces.Monitors.IMonitorContext).
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Epsilon.Common.Interfaces.Monitors
{
    public interface IMonitorContext
    {
        IWorkspace Workspace { get; }
    
        /// <summary>The monitor the controls are shown on.</summary>
        Lantedor.Workspace.Monitors.IMonitor Monitor { get; }

        /// <summary>The page shown on the monitor.</summary>
        object ActivePage { get; }

        /// <summary>What the controls share, by name.</summary>
        object this[string key] { get; set; }
    }
}
