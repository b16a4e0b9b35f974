// Stand-in for the host workspace's content of a toast notification (Lantedor.Epsilon.Common.Interfaces.Workspace).
using System;

namespace Lantedor.Epsilon.Common.Interfaces.Workspace
{
    public interface IToastContent
    {
        event EventHandler Closed;
    }
}
