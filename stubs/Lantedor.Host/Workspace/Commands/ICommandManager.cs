// Stand-in for the host workspace's command manager (the commands registered, by id).
using System;
using System.Collections.Generic;

namespace Lantedor.Workspace.Commands
{
    public interface ICommandManager
    {
        IDictionary<Guid, IWorkspaceCommand> Commands { get; }

        /// <summary>Executes the registered command of that id.</summary>
        void ExecuteCommand(Guid commandId);

        CommandContext Context { get; }

        /// <summary>Asks whether the registered command of that id can run with that parameter.</summary>
        EvaluateCommandEventArgs EvaluateCommand(Guid commandId, object parameter);

        /// <summary>Makes the commands of those ids be evaluated again.</summary>
        void InvalidateCommands(IEnumerable<Guid> commandIds);

        /// <summary>Makes the commands of those ids be evaluated again for that parameter.</summary>
        void InvalidateCommands(IEnumerable<Guid> commandIds, object parameter);

        /// <summary>The registered command of that id (null when none is).</summary>
        IWorkspaceCommand this[Guid commandId] { get; }
    
        /// <summary>Executes the registered command of that id with that parameter.</summary>
        void ExecuteCommand(Guid commandId, object parameter);

        /// <summary>Makes the command of that id be evaluated again (for that parameter).</summary>
        void InvalidateCommand(Guid commandId, object parameter = null);

        /// <summary>The command menus, by name.</summary>
        CommandMenuCollection Menus { get; }
    }
}
