// Stand-in for the host workspace's Lantedor.Workspace.Commands.CommandScope (what a command applies to).

namespace Lantedor.Workspace.Commands
{
    public enum CommandScope
    {
        DefaultScope,
        Tile,
        Workspace,
        ReadOnly
    }
}
