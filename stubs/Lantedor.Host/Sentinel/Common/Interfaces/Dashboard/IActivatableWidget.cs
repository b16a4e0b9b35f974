// Stand-in for the host platform's contract of a widget view told when its dashboard's monitor is activated.
using Lantedor.Workspace.Monitors;

namespace Lantedor.Sentinel.Common.Interfaces.Dashboard
{
    public interface IActivatableWidget
    {
        void OnActivated(IMonitor monitor);
    }
}
