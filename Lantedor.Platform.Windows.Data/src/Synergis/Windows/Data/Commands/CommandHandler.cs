using System;
using Lantedor.Synergis.Common.Interfaces.Commands;
using Lantedor.Workspace;
using Lantedor.Workspace.Commands;

namespace Lantedor.Synergis.Windows.Data.Commands
{
    /// <summary>
    /// Used to provides handler for commands
    /// when command need to be handled separately
    /// </summary>
    public sealed class CommandHandler : ICommandHandler
    {
        /// <summary>
        /// Gets the handler
        /// </summary>
        public Action<IWorkspaceCommand, EvaluateCommandEventArgs> EvaluateCommandHandler { get; private set; }

        /// <summary>
        /// Gets the command handler
        /// </summary>
        public Action<IWorkspaceCommand, ExecuteCommandEventArgs> ExecuteCommandHandler { get; private set; }

        /// <summary>
        /// Returns the commandId
        /// </summary>
        public Guid CommandId { get; private set; }

        /// <summary>
        /// Construct a Command Handler
        /// </summary>
        public CommandHandler(Guid id, Action<IWorkspaceCommand, EvaluateCommandEventArgs> evaluateCommandHandler, Action<IWorkspaceCommand, ExecuteCommandEventArgs> executeCommandHandler)
        {
            // The id selects which commands this handler answers. Either delegate may be null: the
            // collection skips a null delegate but still checks Handled afterwards, so one handler
            // can serve evaluation only or execution only.
            CommandId = id;
            EvaluateCommandHandler = evaluateCommandHandler;
            ExecuteCommandHandler = executeCommandHandler;
        }
    }
}
