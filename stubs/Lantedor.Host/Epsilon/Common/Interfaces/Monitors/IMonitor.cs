// Stand-in for the host platform's Epsilon monitor contract (a workspace monitor as plug-ins see it).
namespace Lantedor.Epsilon.Common.Interfaces.Monitors
{
    public interface IMonitor : Lantedor.Workspace.Monitors.IMonitor
    {
    }
}
