// Stand-in for the host platform's worker thread: one named background thread that runs queued work items in order.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Lantedor.Threading
{
    public sealed class WorkerThread : IDisposable
    {
        private readonly BlockingCollection<Action> m_queue = new BlockingCollection<Action>();
        private readonly Thread m_thread;

        public WorkerThread(string name, ThreadPriority priority)
        {
            m_thread = new Thread(Run) { Name = name, Priority = priority, IsBackground = true };
            m_thread.Start();
        }

        /// <summary>True once <see cref="Dispose"/> was called; work queued after that is dropped.</summary>
        public bool Disposed { get; private set; }

        public void QueueWorkItem(Action workItem)
        {
            if (!Disposed)
            {
                m_queue.Add(workItem);
            }
        }

        public void QueueWorkItem<T1, T2>(Action<T1, T2> workItem, T1 arg1, T2 arg2)
        {
            QueueWorkItem(() => workItem(arg1, arg2));
        }

        /// <summary>Lets the items already queued finish, then ends the thread.</summary>
        public void Dispose()
        {
            if (!Disposed)
            {
                Disposed = true;
                m_queue.CompleteAdding();
            }
        }

        private void Run()
        {
            foreach (Action workItem in m_queue.GetConsumingEnumerable())
            {
                workItem();
            }
        }
    }
}
