// Stand-in for the host workspace's Lantedor.Workspace.Commands.EvaluateCommandEventArgs (asks whether a command is available).
using System;

namespace Lantedor.Workspace.Commands
{
    public class EvaluateCommandEventArgs : EventArgs
    {
        public EvaluateCommandEventArgs(object parameter)
        {
            Parameter = parameter;
        }

        public object Parameter { get; }

        /// <summary>Whether the command can run now.</summary>
        public bool IsEnabled { get; set; }

        /// <summary>Set by the handler that answered, so no other handler is asked.</summary>
        public bool Handled { get; set; }

        /// <summary>Whether the command can run now (as the handler answers).</summary>
        public bool CanExecute { get; set; }
    
        /// <summary>The name the command shows instead of its own (null: its own).</summary>
        public string OverridenName { get; set; }

        /// <summary>The icon the command shows instead of its own (null: its own).</summary>
        public System.Windows.Media.ImageSource OverridenIcon { get; set; }
    }
}
