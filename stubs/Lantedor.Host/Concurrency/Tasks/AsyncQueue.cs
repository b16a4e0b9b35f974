// Stand-in for the host platform's concurrency library: a queue whose Dequeue can be awaited.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Threading;

namespace Lantedor.Concurrency.Tasks
{
    public sealed class AsyncQueue<T> : IDisposable
    {
        private readonly object m_lock = new object();
        private readonly Queue<T> m_items = new Queue<T>();
        private readonly Queue<TaskCompletionSource<T>> m_waiters = new Queue<TaskCompletionSource<T>>();
        private bool m_disposed;

        /// <summary>Runs the continuation of a waiting Dequeue when an item arrives.</summary>
        public ActionInvoker Invoker { get; set; } = ActionInvoker.ThreadPool;

        /// <summary>Whether items still queued at Dispose are disposed.</summary>
        public bool DisposeIgnoredItems { get; set; }

        public int Count { get { lock (m_lock) return m_items.Count; } }

        public void Enqueue(T item)
        {
            TaskCompletionSource<T> waiter = null;
            lock (m_lock)
            {
                if (m_disposed)
                    throw new ObjectDisposedException(nameof(AsyncQueue<T>));
                while (m_waiters.Count > 0 && waiter == null)
                {
                    var candidate = m_waiters.Dequeue();
                    if (!candidate.Task.IsCompleted)
                        waiter = candidate;
                }
                if (waiter == null)
                {
                    m_items.Enqueue(item);
                    return;
                }
            }
            Invoker.Invoke(() => waiter.TrySetResult(item));
        }

        public bool TryDequeue(out T item)
        {
            lock (m_lock)
            {
                if (m_items.Count > 0)
                {
                    item = m_items.Dequeue();
                    return true;
                }
            }
            item = default(T);
            return false;
        }

        /// <summary>The next item; waits for one when the queue is empty. Cancelled when the queue is disposed.</summary>
        public Task<T> Dequeue()
        {
            lock (m_lock)
            {
                if (m_disposed)
                    throw new ObjectDisposedException(nameof(AsyncQueue<T>));
                if (m_items.Count > 0)
                    return Task.FromResult(m_items.Dequeue());
                var waiter = new TaskCompletionSource<T>();
                m_waiters.Enqueue(waiter);
                return waiter.Task;
            }
        }

        public void Dispose()
        {
            List<T> ignored;
            List<TaskCompletionSource<T>> waiters;
            lock (m_lock)
            {
                if (m_disposed)
                    return;
                m_disposed = true;
                ignored = new List<T>(m_items);
                m_items.Clear();
                waiters = new List<TaskCompletionSource<T>>(m_waiters);
                m_waiters.Clear();
            }
            waiters.ForEach(w => w.TrySetCanceled());
            if (DisposeIgnoredItems)
                foreach (var item in ignored)
                    (item as IDisposable)?.Dispose();
        }
    }
}
