// Stand-in for the host platform's threading library: a dedicated thread that runs the work given to it, in order.
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Threading.Tasks
{
    public sealed class TaskWorkerThread : IDisposable
    {
        private readonly BlockingCollection<Action> m_work;
        private readonly Thread m_thread;

        /// <param name="name">The thread's name.</param>
        /// <param name="priority">The thread's priority.</param>
        /// <param name="isBackground">Whether the thread lets the process end.</param>
        /// <param name="capacity">How many pieces of work may wait.</param>
        public TaskWorkerThread(string name, ThreadPriority priority, bool isBackground, int capacity)
        {
            m_work = new BlockingCollection<Action>(capacity);
            m_thread = new Thread(Run) { Name = name, Priority = priority, IsBackground = isBackground };
            m_thread.Start();
        }

        public Task<T> ExecuteAsync<T>(Func<T> work)
        {
            var completion = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            m_work.Add(() =>
            {
                try { completion.SetResult(work()); }
                catch (Exception e) { completion.SetException(e); }
            });
            return completion.Task;
        }

        private void Run()
        {
            foreach (var work in m_work.GetConsumingEnumerable())
                work();
        }

        public void Dispose()
        {
            m_work.CompleteAdding();
            if (Thread.CurrentThread != m_thread)
                m_thread.Join();
        }

        /// <summary>A background thread of normal priority, named after this class, whose queue has no practical bound.</summary>
        public TaskWorkerThread()
            : this(nameof(TaskWorkerThread), ThreadPriority.Normal, true, int.MaxValue)
        {
        }

        /// <summary>Runs the work on the worker thread; the task ends when it has run.</summary>
        public Task ExecuteAsync(Action work) => ExecuteAsync(() => { work(); return true; });
    }
}
