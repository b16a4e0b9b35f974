using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Threading.Tasks;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// A custom async thread pool.
    /// </summary>
    public sealed class AsyncThreadPool
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncThreadPool"/> class.
        /// </summary>
        /// <param name="name">The name of the threads.</param>
        /// <param name="threadCount">The number of threads.</param>
        public AsyncThreadPool(string name = "Custom thread pool", int threadCount = 0)
        {
            // The name is used as the prefix of each worker thread's name.
            m_name = name;

            // Ensure we have at least one thread...
            if (threadCount < 1)
            {
                // A count below 1, including the default 0, means one thread per processor.
                m_maxThreadCount = Environment.ProcessorCount;
            }
            else
            {
                m_maxThreadCount = threadCount;
            }

            // Only one worker exists at first. More are added on demand in EnqueueAsync, up to
            // m_maxThreadCount.
            StartThread();
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Runs a function on a thread pool thread asynchronously. Does not block.
        /// </summary>
        /// <param name="func">The function.</param>
        public void Run(Action func)
        {
            TaskEx.FireAndForget(RunAsync(func));
        }

        /// <summary>
        /// Runs a function on a thread pool thread asynchronously. Does not block.
        /// </summary>
        /// <param name="func">The function.</param>
        public void Run([NotNull]Func<Task> func)
        {
            TaskEx.FireAndForget(RunAsync(func));
        }

        /// <summary>
        /// Runs an asynchronous function on a thread pool thread asynchronously.
        /// </summary>
        /// <param name="func">The function. Must not be null.</param>
        public async Task RunAsync([NotNull] Func<Task> func)
        {
            Guard.ArgumentNotNull(func, nameof(func));

            var threadPoolTask = new FuncThreadPoolTask(func);
            // The completion source is taken before queuing, so the await waits for the function
            // to finish, not just for it to be queued.
            var tcs = threadPoolTask.TaskCompletionSource;
            await EnqueueAsync(threadPoolTask);
            await tcs.Task;
        }

        /// <summary>
        /// Runs an action on a thread pool thread asynchronously.
        /// </summary>
        /// <param name="func">The function. Must not be null.</param>
        public async Task RunAsync([NotNull] Action func)
        {
            Guard.ArgumentNotNull(func, nameof(func));

            var threadPoolTask = new ActionThreadPoolTask(func);
            var tcs = threadPoolTask.TaskCompletionSource;
            await EnqueueAsync(threadPoolTask);
            await tcs.Task;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Queues a task and may grow the pool. A call made from one of the pool's own threads runs
        /// inline instead of being queued.
        /// </summary>
        private async Task EnqueueAsync([NotNull] ThreadPoolTask threadPoolTask)
        {
            // If we're being called from a thread pool thread, just run right here.
            if (IsThreadPoolThread)
            {
                await ExecuteTaskAsync(threadPoolTask);
                return;
            }

            // Grows the pool when the queue length is at least the thread count. For example, with
            // 2 threads and 2 queued tasks a third thread starts. StartThread still caps the total
            // at m_maxThreadCount.
            var taskCount = 0;

            // Add new task to the queue.
            lock (m_taskLock)
            {
                m_tasks.Add(threadPoolTask);
                taskCount = m_tasks.Count;
            }

            // If we don't have enough threads to handle the additional load, create a new thread.
            lock (m_threadsLock)
            {
                // The count was read under m_taskLock and may already be out of date here. That
                // only affects whether one extra thread is started.
                if (taskCount >= m_threads.Count)
                {
                    StartThread();
                }
            }

            // Start async operation.
            m_resetEvent.Set();
        }


        /// <summary>
        /// Exceptions are routed into the completion source, so they reach the caller awaiting
        /// RunAsync rather than the fire-and-forget wrapper.
        /// </summary>
        private async Task ExecuteTaskAsync([NotNull] ThreadPoolTask threadPoolTask)
        {
            try
            {
                var actionThreadPoolTask = threadPoolTask as FuncThreadPoolTask;
                if (actionThreadPoolTask != null)
                {
                    await actionThreadPoolTask.Func();
                }
                else
                {
                    var funcThreadPoolTask = threadPoolTask as ActionThreadPoolTask;
                    if (funcThreadPoolTask != null)
                    {
                        funcThreadPoolTask.Func();
                    }
                }

                // TrySet is used so completion never throws if the source is already completed.
                threadPoolTask.TaskCompletionSource.TrySetResult();
            }
            catch (Exception ex)
            {
                threadPoolTask.TaskCompletionSource.TrySetException(ex);
            }
        }


        /// <summary>
        /// Worker loop; it never returns. The threads are background threads, so they do not keep
        /// the process alive.
        /// </summary>
        private void ProcessQueue()
        {
            while (true)
            {
                // Get a task to do.
                ThreadPoolTask task = null;
                lock (m_taskLock)
                {
                    if (m_tasks.Count > 0)
                    {
                        // Tasks are taken in FIFO order from the front of the list.
                        task = m_tasks[0];
                        m_tasks.RemoveAt(0);
                    }
                }

                if (task == null)
                {
                    // Wait for a task to be available.
                    m_resetEvent.WaitOne();
                    // The event is manual-reset, so it is cleared here to make the next wait on an
                    // empty queue block again.
                    m_resetEvent.Reset();
                }
                else
                {
                    // FIRE and forget.
                    TaskEx.FireAndForget(ExecuteTaskAsync(task));
                }
            }
        }

        private void StartThread()
        {
            lock (m_threadsLock)
            {
                // Called with m_threadsLock possibly already held by EnqueueAsync. This is allowed
                // because Monitor locks are re-entrant.
                if (m_threads.Count < m_maxThreadCount)
                {
                    var thread = new Thread(ProcessQueue);

                    // Threads are numbered from 1 in creation order.
                    thread.Name = m_name + " thread: " + (m_threads.Count + 1);
                    thread.IsBackground = true;
                    thread.Priority = ThreadPriority.Normal;
                    m_threads.Add(thread);
                    thread.Start();
                }
            }
        }

        #endregion

        #region Private properties
        /// <summary>
        /// Read under the lock because other threads may add to m_threads at the same time.
        /// </summary>
        private bool IsThreadPoolThread
        {
            get
            {
                lock (m_threadsLock)
                {
                    return m_threads.Contains(Thread.CurrentThread);
                }
            }
        }
        #endregion

        #region Private classes

        private class ThreadPoolTask
        {
            public readonly TaskCompletionSource TaskCompletionSource;

            public ThreadPoolTask()
            {
                TaskCompletionSource = new TaskCompletionSource();
            }
        }


        private class ActionThreadPoolTask : ThreadPoolTask
        {
            public readonly Action Func;

            public ActionThreadPoolTask([NotNull] Action func)
            {
                Func = func;
            }
        }


        private class FuncThreadPoolTask : ThreadPoolTask
        {
            public readonly Func<Task> Func;

            public FuncThreadPoolTask([NotNull]Func<Task> func)
            {
                Func = func;
            }
        }

        #endregion

        #region Private fields
        readonly ManualResetEvent m_resetEvent = new ManualResetEvent(false);
        readonly List<ThreadPoolTask> m_tasks = new List<ThreadPoolTask>();
        readonly object m_taskLock = new object();
        readonly List<Thread> m_threads = new List<Thread>();
        readonly object m_threadsLock = new object();
        readonly int m_maxThreadCount;
        readonly string m_name;
        #endregion
    }
}
