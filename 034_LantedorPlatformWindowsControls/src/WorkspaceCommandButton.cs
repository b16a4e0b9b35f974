using System;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Workspace.Commands;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// A button that runs one command of the workspace (apply, undo...): it shows the command's icon, hides itself
    /// when the command is not visible and executes it through the workspace's command manager.
    /// </summary>
    public class WorkspaceCommandButton : Button
    {
        private ICommandManager m_commandManager;
        private Guid m_commandId;

        /// <summary>
        /// Binds the button to the command <paramref name="commandId"/> of the workspace.
        /// </summary>
        public void Initialize(Lantedor.Workspace.IWorkspace workspace, Guid commandId)
        {
            m_commandManager = (workspace as Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace)?.CommandManager;
            m_commandId = commandId;

            IWorkspaceCommand command = null;
            m_commandManager?.Commands.TryGetValue(commandId, out command);
            if (command != null)
            {
                Content = new Image { Source = command.Icon, Stretch = System.Windows.Media.Stretch.Uniform };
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
            m_commandManager?.ExecuteCommand(m_commandId);
        }
    }
}
