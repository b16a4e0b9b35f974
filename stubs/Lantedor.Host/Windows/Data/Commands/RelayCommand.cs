// Stand-in for the host platform's command that runs an action (Lantedor.Windows.Data.Commands.RelayCommand).
using System;
using System.Windows.Input;

namespace Lantedor.Windows.Data.Commands
{
    public class RelayCommand : ICommand
    {
        private readonly Action m_execute;
    
        public RelayCommand(Action execute)
        {
            m_execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }
    
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
    
        public bool CanExecute(object parameter) => true;
    
        public void Execute(object parameter) => m_execute();
    }
}
