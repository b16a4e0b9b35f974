// Stand-in for the host workspace's Lantedor.Workspace.Commands.CommandGesturesType (the ways a command is invoked).
using System;

namespace Lantedor.Workspace.Commands
{
    [Flags]
    public enum CommandGesturesType
    {
        None = 0,
        MenuItemGesture = 1,
        StaticCommandButtonGesture = 2,
        DynamicCommandButtonGesture = 4,
        KeyGesture = 8
    }
}
