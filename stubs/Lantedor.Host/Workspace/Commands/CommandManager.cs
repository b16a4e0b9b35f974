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

        public CommandContext Context { get; } = new CommandContext();

        /// <summary>A registered, visible command can run; an unknown one cannot.</summary>
        public EvaluateCommandEventArgs EvaluateCommand(Guid commandId, object parameter)
        {
            var args = new EvaluateCommandEventArgs(parameter);
            args.CanExecute = Commands.TryGetValue(commandId, out IWorkspaceCommand command) && command.IsVisible;
            args.IsEnabled = args.CanExecute;
            return args;
        }

        /// <summary>Nothing is cached here: a command is evaluated each time it is asked.</summary>
        public void InvalidateCommands(IEnumerable<Guid> commandIds)
        {
        }

        /// <summary>Nothing is cached here: a command is evaluated each time it is asked.</summary>
        public void InvalidateCommands(IEnumerable<Guid> commandIds, object parameter)
        {
        }

        public IWorkspaceCommand this[Guid commandId] => Commands.TryGetValue(commandId, out IWorkspaceCommand command) ? command : null;
    
        /// <summary>Executes the registered command of that id with that parameter; an unknown id does nothing.</summary>
        public void ExecuteCommand(Guid commandId, object parameter)
        {
            if (Commands.TryGetValue(commandId, out IWorkspaceCommand command))
            {
                command.Execute(new ExecuteCommandEventArgs(parameter));
            }
        }

        /// <summary>Nothing is cached here: a command is evaluated each time it is asked.</summary>
        public void InvalidateCommand(Guid commandId, object parameter = null)
        {
        }

        public CommandMenuCollection Menus { get; } = new CommandMenuCollection();
    }
}
