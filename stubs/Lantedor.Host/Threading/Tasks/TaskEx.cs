// Stand-in for the host platform's task helpers.
using System;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Diagnostics.Logging;

namespace Lantedor.Threading.Tasks
{
    public static class TaskEx
    {
        private static readonly ILogger s_logger = GlobalLogManager.GetClassLogger(typeof(TaskEx));

        /// <summary>Lets a task run on without awaiting it; its failure is logged instead of going unobserved.</summary>
        public static void FireAndForget(Task task)
        {
            task?.ContinueWith(t => s_logger.TraceError(t.Exception, "Fire-and-forget task failed"), TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>Waits for the task's result and throws its own exception, not an AggregateException.</summary>
        /// <summary>The task's result, or OperationCanceledException as soon as <paramref name="ct"/> is cancelled.</summary>
        public static async Task<T> WithCancellation<T>(Task<T> task, CancellationToken ct)
        {
            var cancelled = new TaskCompletionSource<bool>();
            using (ct.Register(() => cancelled.TrySetResult(true)))
            {
                if (await Task.WhenAny(task, cancelled.Task).ConfigureAwait(false) != task)
                    throw new OperationCanceledException(ct);
            }
            return await task.ConfigureAwait(false);
        }

        public static T GetResultOrRethrow<T>(Task<T> task) => task.GetAwaiter().GetResult();

        public static async Task WithCancellation(Task task, CancellationToken ct)
        {
            var cancelled = new TaskCompletionSource<bool>();
            using (ct.Register(() => cancelled.TrySetCanceled()))
            {
                if (await Task.WhenAny(task, cancelled.Task).ConfigureAwait(false) != task)
                    throw new OperationCanceledException(ct);
            }
            await task.ConfigureAwait(false);
        }
    }
}
