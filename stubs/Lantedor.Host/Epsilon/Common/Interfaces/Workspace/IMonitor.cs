// Stand-in for the host workspace's monitor (a window of the application).
using System.Windows;

namespace Lantedor.Epsilon.Common.Interfaces.Workspace
{
    public interface IMonitor
    {
        Window Window { get; }
    }
}
