// Stand-in for the host workspace's command menu (the ids of the commands it shows, in order).
using System;
using System.Collections.Generic;

namespace Lantedor.Workspace.Commands
{
    public interface ICommandMenu
    {
        string Name { get; }

        IList<Guid> CommandIds { get; }

        void AddCommand(Guid commandId);
    }
}
