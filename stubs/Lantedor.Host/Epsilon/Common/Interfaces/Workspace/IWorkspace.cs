// Stand-in for the host platform's Epsilon workspace contract (the workspace as plug-ins see it).
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Epsilon.Common.Interfaces.Workspace
{
    public interface IWorkspace
    {
        IDatastoreProxy Proxy { get; }
        PrivilegeCollection Privileges { get; }

        Lantedor.Synergis.Common.Enumerations.ApplicationType ApplicationType { get; }

        /// <summary>The services registered with the workspace.</summary>
        Lantedor.Workspace.Services.ServiceCollection Services { get; }

        Lantedor.Workspace.Commands.ICommandManager CommandManager { get; }
    }
}
