// Stand-in for the host platform's Epsilon workspace contract (the workspace as plug-ins see it).
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Workspace.Services;

namespace Lantedor.Epsilon.Common.Interfaces.Workspace
{
    public interface IWorkspace
    {
        IDatastoreProxy Proxy { get; }
        PrivilegeCollection Privileges { get; }
        ServiceCollection Services { get; }
        /// <summary>The monitor (window) the user works in.</summary>
        IMonitor ActiveMonitor { get; }
    }
}
