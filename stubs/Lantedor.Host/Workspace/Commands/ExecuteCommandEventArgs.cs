// Stand-in for the host workspace's Lantedor.Workspace.Commands.ExecuteCommandEventArgs (runs a command).
using System;

namespace Lantedor.Workspace.Commands
{
    public class ExecuteCommandEventArgs : EventArgs
    {
        public ExecuteCommandEventArgs(object parameter)
        {
            Parameter = parameter;
        }

        public object Parameter { get; }

        /// <summary>Set by the handler that ran the command, so no other handler runs it.</summary>
        public bool Handled { get; set; }

        /// <summary>The input (key or mouse) that started the command is not kept: no handler here reads it (and a field of a
        /// WPF input type would stop the class loading under Mono).</summary>
        public ExecuteCommandEventArgs(object parameter, System.Windows.Input.InputEventArgs inputEventArgs)
            : this(parameter)
        {
        }
    
        /// <summary>What the handler that ran the command answers.</summary>
        public object Result { get; set; }
    }
}
