using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;

namespace Lantedor.Platform.Windows.Data.Mvvm
{
    /// <summary>
    /// An ICommand implementation that executes a defined method.
    /// </summary>
    public class RelayCommand : ICommand
    {
        #region Fields

        // Fields
        private readonly Func<bool> m_canExecute;

        /// <summary>
        /// Never checked for null; Execute invokes it directly.
        /// </summary>
        private readonly Action m_execute;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RelayCommand"/> class.
        /// </summary>
        /// <param name="methodToExecute">The method to execute.</param>
        public RelayCommand(Action methodToExecute)
            : this(methodToExecute, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelayCommand"/> class.
        /// </summary>
        /// <param name="methodToExecute">The method to execute.</param>
        /// <param name="canExecuteEvaluator">The method to determine whether the method that this command invokes can be executed.</param>
        public RelayCommand(Action methodToExecute, Func<bool> canExecuteEvaluator)
        {
            m_execute = methodToExecute;
            // A null evaluator makes the command always executable.
            m_canExecute = canExecuteEvaluator;
        }

        #endregion Constructors

        #region Event Handlers

        public event EventHandler CanExecuteChanged
        {
            // Subscribers attach to the global CommandManager.RequerySuggested event rather than
            // to this instance.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        #endregion Event Handlers

        #region Methods

        /// <summary>
        /// Called to raise requery suggested the can execute changed.
        /// </summary>
        /// <remarks>Using this method instead of the RaiseCanExecuteChanged method defined by microsoft, because when I use the built-in version, the event handler isn't hooked.</remarks>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        public void RaiseCanExecuteChanged()
        {
            // Runs the requery on the UI dispatcher; does nothing when Application.Current or its
            // dispatcher is null.
            Application.Current?.Dispatcher?.Invoke(CommandManager.InvalidateRequerySuggested);
        }

        /// <summary>
        /// Determines whether the command can execute
        /// </summary>
        /// <param name="parameter">The parameter to use (but this one is unused)</param>
        /// <returns>
        /// True if the command can execute, false if it can't
        /// </returns>
        public bool CanExecute(object parameter)
        {
            // Unlike the async variant, there is no in-progress guard: only the evaluator decides.
            return m_canExecute?.Invoke() ?? true;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parameter">The parameter to use (but this one is unused)</param>
        public void Execute(object parameter)
        {
            // Execute rechecks availability itself, so a direct call while the evaluator returns
            // false is ignored silently.
            if (!CanExecute(parameter))
            {
                return;
            }

            m_execute();
        }

        #endregion Methods
    }
}
