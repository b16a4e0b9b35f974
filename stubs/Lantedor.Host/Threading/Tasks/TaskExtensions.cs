// Stand-in for the host platform's task helpers.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Threading.Tasks
{
    public static class TaskExtensions
    {
        /// <summary>The task's result, or OperationCanceledException as soon as the token is cancelled.</summary>
        public static async Task<T> WithCancellation<T>(this Task<T> task, CancellationToken token)
        {
            var cancelled = new TaskCompletionSource<bool>();
            using (token.Register(() => cancelled.TrySetResult(true)))
            {
                if (await Task.WhenAny(task, cancelled.Task).ConfigureAwait(false) != task)
                    throw new OperationCanceledException(token);
            }
            return await task.ConfigureAwait(false);
        }

        /// <summary>Calls <paramref name="onException"/> when the task fails or is cancelled; the returned task ends as the task did.</summary>
        public static async Task OnException(this Task task, Action<Exception> onException)
        {
            try
            {
                await task.ConfigureAwait(false);
            }
            catch (Exception e)
            {
                onException(e);
                throw;
            }
        }

        /// <summary>Waits for the task and throws its own exception, not an AggregateException.</summary>
        public static void WaitOrRethrow(this Task task) => task.GetAwaiter().GetResult();

        /// <summary>Lets the task run on; a failure is written to the trace.</summary>
        public static void FireAndForget(this Task task) => TaskEx.FireAndForget(task);

        /// <summary>Awaits the task without coming back to the caller's context.</summary>
        public static System.Runtime.CompilerServices.ConfiguredTaskAwaitable NoCapture(this Task task) => task.ConfigureAwait(false);

        /// <summary>Awaits the task without coming back to the caller's context.</summary>
        public static System.Runtime.CompilerServices.ConfiguredTaskAwaitable<T> NoCapture<T>(this Task<T> task) => task.ConfigureAwait(false);

        /// <summary>Runs <paramref name="continuation"/> after the task, on the caller's synchronization context when it has one.</summary>
        public static Task ContinueWithCapture(this Task task, Action<Task> continuation)
        {
            TaskScheduler scheduler = SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Current;
            return task.ContinueWith(continuation, scheduler);
        }

        /// <summary>Awaiting it goes on on the dispatcher's thread (at once when already there).</summary>
        public static TaskEx.DispatcherSwitch SwitchToThread(this System.Windows.Threading.Dispatcher dispatcher) => TaskEx.SwitchToThread(dispatcher);
    }
}
