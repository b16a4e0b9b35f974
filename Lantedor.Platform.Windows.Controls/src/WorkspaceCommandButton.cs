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
    public class WorkspaceCommandButton : Button, IDisposable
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

        private Lantedor.Workspace.IWorkspace m_workspace;
        private bool m_hideLabel = true;

        /// <summary>
        /// Binds the button to the workspace; the command it runs is given afterwards through <see cref="CommandUp"/>.
        /// </summary>
        public void Initialize(Lantedor.Workspace.IWorkspace workspace)
        {
            m_workspace = workspace;
            m_commandManager = (workspace as Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace)?.CommandManager;
        }

        /// <summary>
        /// The command the button runs when clicked; setting it shows that command's icon (with the button's tool tip
        /// as its label unless <see cref="HideLabel"/>) and hides the button when the workspace does not show the command.
        /// </summary>
        public Guid CommandUp
        {
            get => m_commandId;
            set
            {
                Initialize(m_workspace, value);
                ApplyLabel();
            }
        }

        /// <summary>Whether the button shows the command's icon only (true, the default) or its tool tip text beside it.</summary>
        public bool HideLabel
        {
            get => m_hideLabel;
            set
            {
                m_hideLabel = value;
                ApplyLabel();
            }
        }

        /// <summary>Unbinds the button from the workspace's commands.</summary>
        public void Dispose()
        {
            m_commandManager = null;
            m_workspace = null;
            Content = null;
        }

        private void ApplyLabel()
        {
            IWorkspaceCommand command = null;
            m_commandManager?.Commands.TryGetValue(m_commandId, out command);
            if (command == null)
            {
                return;
            }
            var icon = new Image { Source = command.Icon, Stretch = System.Windows.Media.Stretch.Uniform };
            if (m_hideLabel || !(ToolTip is string label))
            {
                Content = icon;
            }
            else
            {
                var panel = new StackPanel { Orientation = Orientation.Horizontal };
                panel.Children.Add(icon);
                panel.Children.Add(new TextBlock { Text = label, Margin = new Thickness(4, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center });
                Content = panel;
            }
        }
    }
}
