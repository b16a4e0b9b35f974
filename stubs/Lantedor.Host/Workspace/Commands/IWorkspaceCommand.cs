// Stand-in for the host workspace's Lantedor.Workspace.Commands.IWorkspaceCommand (a command plug-ins evaluate and execute).
using System.Windows.Media;

namespace Lantedor.Workspace.Commands
{
    public interface IWorkspaceCommand : ICommandInfo
    {
        ImageSource Icon { get; }

        void Execute(ExecuteCommandEventArgs args);
    }
}
