// Stand-in for the host workspace's command manager: it keeps the commands registered with it, by id.
using System;
using System.Collections.Generic;

namespace Lantedor.Workspace.Commands
{
    public class CommandManager : ICommandManager
    {
        public IDictionary<Guid, IWorkspaceCommand> Commands { get; } = new Dictionary<Guid, IWorkspaceCommand>();

        /// <summary>Executes the registered command of that id with no parameter; an unknown id does nothing.</summary>
        public void ExecuteCommand(Guid commandId)
        {
            if (Commands.TryGetValue(commandId, out IWorkspaceCommand command))
            {
                command.Execute(new ExecuteCommandEventArgs(null));
            }
        }
    }
}
