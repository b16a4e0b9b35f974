// Stand-in for the host workspace's command contract (a command of the workspace's menus and toolbars).
using System.Windows.Media;

namespace Lantedor.Workspace.Commands
{
    public interface IWorkspaceCommand
    {
        ImageSource Icon { get; }
    }
}
