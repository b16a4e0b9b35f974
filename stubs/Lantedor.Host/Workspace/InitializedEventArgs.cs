// Stand-in for the host workspace's Lantedor.Workspace.InitializedEventArgs (raised once the workspace is initialized).
using System;

namespace Lantedor.Workspace
{
    public class InitializedEventArgs : EventArgs
    {
    }
}
