// Stand-in for the host workspace's Lantedor.Workspace.Commands.ICommandInfo (a command of the workspace's menus and buttons).
using System;

namespace Lantedor.Workspace.Commands
{
    public interface ICommandInfo
    {
        Guid Id { get; }

        bool IsVisible { get; }

        bool IsInputGestureTypeSupported(CommandGesturesType gestureType);
    }
}
