// Stand-in for the host platform's dispatcher helpers (Lantedor.Threading).
using System;
using System.Windows.Threading;

namespace Lantedor.Threading
{
    public static class DispatcherExtensions
    {
        /// <summary>Queues the action on the dispatcher unless it is shutting down; false when it was not queued.</summary>
        public static bool SafeBeginInvoke(this Dispatcher dispatcher, Action action)
        {
            if (dispatcher == null || dispatcher.HasShutdownStarted || dispatcher.HasShutdownFinished)
                return false;
            dispatcher.BeginInvoke(action);
            return true;
        }

        /// <summary>Runs the action on the dispatcher's thread and waits for it, unless the dispatcher is shutting down.</summary>
        public static void SafeInvoke(this Dispatcher dispatcher, Action action)
        {
            if (dispatcher == null || dispatcher.HasShutdownStarted || dispatcher.HasShutdownFinished)
                return;
            if (dispatcher.CheckAccess())
                action();
            else
                dispatcher.Invoke(action);
        }

        /// <summary>Queues the action on the dispatcher; the task ends when it has run (at once when the dispatcher is shutting down).</summary>
        public static System.Threading.Tasks.Task SafeInvokeAsync(this Dispatcher dispatcher, Action action)
        {
            if (dispatcher == null || dispatcher.HasShutdownStarted || dispatcher.HasShutdownFinished)
                return System.Threading.Tasks.Task.CompletedTask;
            return dispatcher.InvokeAsync(action).Task;
        }

        /// <summary>Queues the asynchronous action on the dispatcher; the task ends when the action's task ends.</summary>
        public static System.Threading.Tasks.Task SafeInvokeAsync(this Dispatcher dispatcher, Func<System.Threading.Tasks.Task> action)
        {
            if (dispatcher == null || dispatcher.HasShutdownStarted || dispatcher.HasShutdownFinished)
                return System.Threading.Tasks.Task.CompletedTask;
            return System.Threading.Tasks.TaskExtensions.Unwrap(dispatcher.InvokeAsync(action).Task);
        }
    }
}
