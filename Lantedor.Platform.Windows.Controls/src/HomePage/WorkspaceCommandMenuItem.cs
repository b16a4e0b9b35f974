using System;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Workspace.Commands;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// A menu item that runs one command of the workspace: it hides itself when the command is not visible and executes it,
    /// with <see cref="Parameter"/>, through the workspace's command manager.
    /// </summary>
    public class WorkspaceCommandMenuItem : MenuItem
    {
        private ICommandManager m_commandManager;

        /// <summary>The id of the workspace command this item runs.</summary>
        public Guid CommandId { get; set; }

        /// <summary>The parameter passed to the command when the item is clicked.</summary>
        public object Parameter { get; set; }

        /// <summary>Binds the item to the command <see cref="CommandId"/> of the workspace.</summary>
        public void Initialize(Lantedor.Workspace.IWorkspace workspace)
        {
            Initialize(workspace, CommandId);
        }

        /// <summary>Binds the item to the command <paramref name="commandId"/> of the workspace.</summary>
        public void Initialize(Lantedor.Workspace.IWorkspace workspace, Guid commandId)
        {
            m_commandManager = (workspace as Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace)?.CommandManager;
            CommandId = commandId;

            IWorkspaceCommand command = null;
            m_commandManager?.Commands.TryGetValue(commandId, out command);
            if (command != null)
            {
                Visibility = command.IsVisible ? Visibility.Visible : Visibility.Collapsed;
            }
            else
            {
                Visibility = Visibility.Collapsed;
            }
        }

        protected override void OnClick()
        {
            base.OnClick();
            IWorkspaceCommand command = null;
            m_commandManager?.Commands.TryGetValue(CommandId, out command);
            command?.Execute(new ExecuteCommandEventArgs(Parameter));
        }
    }
}
