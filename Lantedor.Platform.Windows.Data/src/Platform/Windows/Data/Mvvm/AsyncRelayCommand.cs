using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace Lantedor.Platform.Windows.Data.Mvvm
{
    /// <summary>
    /// An ICommand implementation that executes an asynchronous action.
    /// </summary>
    public class AsyncRelayCommand : ICommand
    {
        #region Fields

        // Fields
        private readonly Func<bool> m_canExecute;

        /// <summary>
        /// Null when no canExecute is given; CanExecute then treats the command as allowed.
        /// </summary>
        private readonly Func<Task> m_execute;
        /// <summary>
        /// Set only for the duration of one ExecuteAsync run, so CanExecute returns false while the
        /// action is awaited and a second run is refused.
        /// </summary>
        private bool m_isExecuting;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncRelayCommand"/> class.
        /// </summary>
        /// <param name="execute">The asynchronous method to execute.</param>
        /// <param name="canExecute">The method to determine whether the method that this command invokes can be executed.</param>
        public AsyncRelayCommand(Func<Task> execute, Func<bool> canExecute = null)
        {
            m_execute = execute;
            m_canExecute = canExecute;
        }

        #endregion Constructors

        #region Event Handlers

        /// <summary>
        /// Handlers go to the static CommandManager.RequerySuggested, so WPF rechecks this command
        /// whenever it requeries all commands, not only when RaiseCanExecuteChanged is called.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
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
            // Invalidation is marshalled to the UI dispatcher; with no running Application or
            // dispatcher the call does nothing.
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
            // A null evaluator counts as true, so only an explicit false from it, or a run in
            // progress, blocks execution.
            return (!m_isExecuting && m_canExecute?.Invoke() != false);
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parameter">The parameter to use</param>
        public async void Execute(object parameter)
        {
            // The returned task is awaited here, so an exception thrown by the action is rethrown
            // on the calling synchronization context rather than left on an unobserved task.
            await ExecuteAsync(parameter);
        }

        /// <summary>
        /// Executes the asynchronous command.
        /// </summary>
        /// <param name="parameter">The parameter to use</param>
        /// <returns>A Task.</returns>
        public async Task ExecuteAsync(object parameter)
        {
            if (CanExecute(parameter))
            {
                try
                {
                    m_isExecuting = true;
                    // The flag is raised before the await, so a repeated call arriving while this
                    // one is suspended sees CanExecute false and returns without running.
                    await m_execute();
                }
                finally
                {
                    // Cleared in finally so a faulted or cancelled action does not leave the
                    // command blocked.
                    m_isExecuting = false;
                }
            }
        }

        #endregion Methods
    }
}
