using System;
using System.Windows.Input;

namespace APIBridge.Metro.Commands
{
    /// <summary>
    /// A command that runs the given action, when the optional predicate allows it.
    /// NotifyCanExecuteChanged tells bound controls to ask CanExecute again.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public RelayCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => _canExecute?.Invoke() ?? true;

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                _execute();
        }

        public void NotifyCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        public void RaiseCanExecuteChanged() => NotifyCanExecuteChanged();
    }
}
