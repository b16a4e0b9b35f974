// Stand-in for the host workspace's command menu (the ids of the commands it shows, in order).
using System;
using System.Collections.Generic;

namespace Lantedor.Workspace.Commands
{
    public class CommandMenu : ICommandMenu
    {
        public CommandMenu(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public IList<Guid> CommandIds { get; } = new List<Guid>();

        /// <summary>Adds the command once; a command already in the menu stays where it is.</summary>
        public void AddCommand(Guid commandId)
        {
            if (!CommandIds.Contains(commandId))
            {
                CommandIds.Add(commandId);
            }
        }
    }
}
