using System;
using System.Windows;
using System.Windows.Media;
using Lantedor.Workspace.Commands;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// An item (of the home page, of a list) standing for one command of the workspace: it shows the command's icon,
    /// is available while the command is registered and visible, and runs it through the workspace's command manager.
    /// </summary>
    public class WorkspaceCommandItem : DependencyObject
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(string), typeof(WorkspaceCommandItem), new PropertyMetadata(null));

        /// <summary>The workspace whose command manager holds the command.</summary>
        public Lantedor.Workspace.IWorkspace Workspace { get; set; }

        /// <summary>The id of the workspace command.</summary>
        public Guid CommandId { get; set; }

        /// <summary>The parameter the command is run with (null for none).</summary>
        public object Parameter { get; set; }

        /// <summary>The text shown for the command.</summary>
        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        /// <summary>The icon of the command, or null when the command is not registered.</summary>
        public ImageSource Icon
        {
            get { return FindCommand()?.Icon; }
        }

        /// <summary>True while the command is registered with the workspace and visible.</summary>
        public bool IsAvailable
        {
            get { return FindCommand()?.IsVisible == true; }
        }

        /// <summary>Runs the command with <see cref="Parameter"/>; an unknown command does nothing.</summary>
        public void Execute()
        {
            FindCommand()?.Execute(new ExecuteCommandEventArgs(Parameter));
        }

        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register("IsEnabled", typeof(bool), typeof(WorkspaceCommandItem), new PropertyMetadata(false));

        /// <summary>The command's availability as last read by <see cref="Update"/> (bindable).</summary>
        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            private set { SetValue(IsEnabledProperty, value); }
        }

        /// <summary>Reads the command's availability again into <see cref="IsEnabled"/>.</summary>
        public void Update()
        {
            IsEnabled = IsAvailable;
        }

        private IWorkspaceCommand FindCommand()
        {
            ICommandManager commandManager = (Workspace as Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace)?.CommandManager;
            IWorkspaceCommand command = null;
            commandManager?.Commands.TryGetValue(CommandId, out command);
            return command;
        }
    }
}
