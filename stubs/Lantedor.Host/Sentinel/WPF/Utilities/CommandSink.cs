// Stand-in for the host platform's command sink that answers and runs the commands registered with it.
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Lantedor.Sentinel.WPF.Utilities
{
    public class CommandSink : ICommandSink
    {
        private readonly Dictionary<ICommand, Predicate<object>> m_canExecute = new Dictionary<ICommand, Predicate<object>>();
        private readonly Dictionary<ICommand, Action<object>> m_execute = new Dictionary<ICommand, Action<object>>();

        public void RegisterCommand(ICommand command, Predicate<object> canExecute, Action<object> execute)
        {
            m_canExecute[command] = canExecute;
            m_execute[command] = execute;
        }

        public bool CanExecuteCommand(ICommand command, object parameter, out bool handled)
        {
            handled = command != null && m_canExecute.ContainsKey(command);
            return handled && (m_canExecute[command] == null || m_canExecute[command](parameter));
        }

        public void ExecuteCommand(ICommand command, object parameter, out bool handled)
        {
            handled = command != null && m_execute.TryGetValue(command, out var execute) && execute != null;
            if (handled)
            {
                m_execute[command](parameter);
            }
        }
    }
}
