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

        /// <summary>
        /// Binds the button to the command <paramref name="commandId"/> of the workspace, and to
        /// <paramref name="allCommandId"/> (the same command for every tile) run instead while Ctrl is held.
        /// </summary>
        public void Initialize(Guid commandId, Guid allCommandId, Lantedor.Workspace.IWorkspace workspace)
        {
            Initialize(workspace, commandId);
            m_allCommandId = allCommandId;
        }

        /// <summary>What the command runs on (null: the command's own default).</summary>
        public object Parameter { get; set; }

        private Guid m_allCommandId;

        protected override void OnClick()
        {
            base.OnClick();
            bool all = m_allCommandId != Guid.Empty && (System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Control) != 0;
            m_commandManager?.ExecuteCommand(all ? m_allCommandId : m_commandId, Parameter);
        }
    }
}
