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

        /// <summary>A task already completed.</summary>
        public static Task CompletedTask => Task.CompletedTask;

        /// <summary>Completes when the handle is signalled; cancelled when <paramref name="ct"/> is.</summary>
        public static Task WaitAsync(WaitHandle handle, CancellationToken ct)
        {
            var done = new TaskCompletionSource<bool>();
            RegisteredWaitHandle registration = ThreadPool.RegisterWaitForSingleObject(handle, (state, timedOut) => done.TrySetResult(true), null, Timeout.Infinite, true);
            CancellationTokenRegistration cancel = ct.Register(() => done.TrySetCanceled());
            done.Task.ContinueWith(t =>
            {
                registration.Unregister(null);
                cancel.Dispose();
            }, TaskScheduler.Default);
            return done.Task;
        }

        /// <summary>Awaiting it goes on on the dispatcher's thread (at once when already there).</summary>
        public static DispatcherSwitch SwitchToThread(System.Windows.Threading.Dispatcher dispatcher) => new DispatcherSwitch(dispatcher);

        /// <summary>The awaitable that SwitchToThread gives.</summary>
        public struct DispatcherSwitch : System.Runtime.CompilerServices.INotifyCompletion
        {
            private readonly System.Windows.Threading.Dispatcher m_dispatcher;

            public DispatcherSwitch(System.Windows.Threading.Dispatcher dispatcher)
            {
                m_dispatcher = dispatcher;
            }

            public DispatcherSwitch GetAwaiter() => this;

            public bool IsCompleted => m_dispatcher == null || m_dispatcher.CheckAccess();

            public void OnCompleted(Action continuation) => m_dispatcher.BeginInvoke(continuation);

            public void GetResult()
            {
            }
        }

        /// <summary>Waits for the task and throws its own exception, not an AggregateException.</summary>
        public static void WaitOrRethrow(Task task) => task.GetAwaiter().GetResult();

        /// <summary>Waits for the task; its failure is logged, not thrown.</summary>
        public static void WaitSilent(this Task task)
        {
            try
            {
                task?.Wait();
            }
            catch (Exception ex)
            {
                s_logger.TraceError(ex, "Waited task failed");
            }
        }
    }
}
