using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Interfaces.Commands;
using Lantedor.Workspace;
using Lantedor.Workspace.Commands;

namespace Lantedor.Synergis.Windows.Data.Commands
{
    /// <summary>
    /// Handle Commands Registration in Workspace
    /// </summary>
    public sealed class CommandHandlerCollection
    {
        /// <summary>
        /// List of command handlers
        /// </summary>
        private readonly IList<ICommandHandler> m_commandHandlers = new List<ICommandHandler>();

        /// <summary>
        /// Add command handler to the list
        /// </summary>
        public void Add(ICommandHandler commandHandler)
        {
            // No duplicate check: a handler added twice runs twice. Handlers are tried in the
            // order they were added.
            m_commandHandlers.Add(commandHandler);
        }

        /// <summary>
        /// Clear all the list
        /// </summary>
        public void Clear()
        {
            m_commandHandlers.Clear();
        }

        /// <summary>
        /// Remove handler from handlers collection
        /// </summary>
        /// <param name="commandHandler">Handler to be removed</param>
        public void Remove(ICommandHandler commandHandler)
        {
            if (m_commandHandlers.Contains(commandHandler))
            {
                // List.Remove drops only the first occurrence, so a handler added twice needs two
                // calls.
                m_commandHandlers.Remove(commandHandler);
            }
        }

        /// <summary>
        /// Remove item with a commandId
        /// </summary>
        /// <param name="commandId">Command Id</param>
        public void Remove(Guid commandId)
        {
            // Iterates over a snapshot, because removing from the list while enumerating it would
            // throw. Every handler with this id is removed.
            foreach (var commandHandler in m_commandHandlers.ToArray())
            {
                if (commandHandler.CommandId == commandId)
                {
                    m_commandHandlers.Remove(commandHandler);
                }
            }
        }

        /// <summary>
        /// Evaluate a command
        /// </summary>
        public void EvaluateCommand(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {            
            // command must not be null.
            var commandHandler = GetCommandHandlers(command.Id);
            if (commandHandler != null)
            {
                foreach (var handler in commandHandler)
                {
                    if (handler.EvaluateCommandHandler != null)
                    {
                        handler.EvaluateCommandHandler(command, args);
                    }

                    // Checked after every handler, even one with no delegate. The first handler to
                    // set Handled stops the rest, and args that arrive already handled still reach
                    // the first handler.
                    if(args.Handled)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Execute a command
        /// </summary>
        public void ExecuteCommand(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            var commandHandler = GetCommandHandlers(command.Id);
            if (commandHandler != null)
            {
                foreach (var handler in commandHandler)
                {
                    if (handler.ExecuteCommandHandler != null)
                    {
                        handler.ExecuteCommandHandler(command, args);
                    }

                    // Same stopping rule as EvaluateCommand.
                    if (args.Handled)
                    {
                        return;
                    }
                }
            }
        }


        /// <summary>
        /// Returns the handlers of a command from the collection
        /// </summary>
        public IList<ICommandHandler> GetCommandHandlers(Guid commandId)
        {
            // Builds a new list each call: empty when nothing matches, never null.
            return m_commandHandlers.Where(c => c.CommandId == commandId).ToList();
        }

        /// <summary>
        /// Returns all command handlers
        /// </summary>
        public IList<ICommandHandler> GetCommandHandlers()
        {
            // Returns the internal list itself, so callers' changes alter the collection.
            // Enumerating it while Add or Remove runs throws.
            return m_commandHandlers;
        }
    }
}
