// Stand-in for the host workspace's Lantedor.Workspace.Commands.IWorkspaceCommandGroup (a command that groups others).
using System;

namespace Lantedor.Workspace.Commands
{
    public interface IWorkspaceCommandGroup : IWorkspaceCommand
    {
    }
}
