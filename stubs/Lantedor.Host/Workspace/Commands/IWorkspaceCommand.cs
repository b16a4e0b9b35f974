// Stand-in for the host workspace's Lantedor.Workspace.Commands.IWorkspaceCommand (a command plug-ins evaluate and execute).
using System;

namespace Lantedor.Workspace.Commands
{
    public interface IWorkspaceCommand : ICommandInfo
    {
    }
}
