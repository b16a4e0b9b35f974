// Stand-in for the host platform's message-queue worker thread (Lantedor.Threading.TQueueMsgThread): one thread hands the queued messages, a batch at a time and in order, to a handler.
using System;
using System.Collections;
using System.Threading;

namespace Lantedor.Threading
{
    /// <summary>Handles one batch of queued messages, oldest first.</summary>
    public delegate void QueueMsgHandler(Queue messages, object state);

    public class TQueueMsgThread : IDisposable
    {
        private readonly Queue m_queue = new Queue();
        private readonly object m_lock = new object();
        private readonly QueueMsgHandler m_handler;
        private readonly object m_state;
        private readonly Action m_onStarted;
        private readonly Action m_onStopped;
        private readonly Action<Exception> m_onError;
        private readonly int m_maxBatch;
        private readonly int m_waitMilliseconds;
        private readonly Thread m_thread;
        private bool m_stopping;

        /// <param name="maxMessagesPerBatch">Most messages handed over in one call (0 or less: all queued).</param>
        /// <param name="waitMilliseconds">Longest wait for a message before the thread checks whether it must stop.</param>
        public TQueueMsgThread(string name, ThreadPriority priority, QueueMsgHandler handler, object state, Action onStarted, Action onStopped,
            Action<Exception> onError, int maxMessagesPerBatch, int waitMilliseconds, bool isBackground, bool startThread)
        {
            m_handler = handler ?? throw new ArgumentNullException(nameof(handler));
            m_state = state;
            m_onStarted = onStarted;
            m_onStopped = onStopped;
            m_onError = onError;
            m_maxBatch = maxMessagesPerBatch;
            m_waitMilliseconds = Math.Max(1, waitMilliseconds);
            m_thread = new Thread(Run) { Name = name, Priority = priority, IsBackground = isBackground };
            if (startThread)
            {
                StartThread();
            }
        }

        public bool IsStarted { get; private set; }

        public void StartThread()
        {
            lock (m_lock)
            {
                if (IsStarted || m_stopping)
                {
                    return;
                }
                IsStarted = true;
            }
            m_thread.Start();
        }

        public void QueueMessage(object message)
        {
            lock (m_lock)
            {
                m_queue.Enqueue(message);
                Monitor.Pulse(m_lock);
            }
        }

        /// <summary>Drops the messages not handed over yet.</summary>
        public void ClearQueue()
        {
            lock (m_lock)
            {
                m_queue.Clear();
            }
        }

        public void Dispose()
        {
            Dispose(Timeout.Infinite);
        }

        /// <summary>Stops the thread once the current batch is handled, waiting for it at most this long.</summary>
        public void Dispose(int timeoutMilliseconds)
        {
            lock (m_lock)
            {
                m_stopping = true;
                Monitor.PulseAll(m_lock);
            }
            if (IsStarted && Thread.CurrentThread != m_thread)
            {
                m_thread.Join(timeoutMilliseconds);
            }
        }

        private void Run()
        {
            m_onStarted?.Invoke();
            while (true)
            {
                var batch = new Queue();
                lock (m_lock)
                {
                    while (m_queue.Count == 0 && !m_stopping)
                    {
                        Monitor.Wait(m_lock, m_waitMilliseconds);
                    }
                    if (m_stopping)
                    {
                        break;
                    }
                    while (m_queue.Count > 0 && (m_maxBatch <= 0 || batch.Count < m_maxBatch))
                    {
                        batch.Enqueue(m_queue.Dequeue());
                    }
                }

                try
                {
                    m_handler(batch, m_state);
                }
                catch (Exception ex) when (m_onError != null)
                {
                    m_onError(ex);
                }
            }
            m_onStopped?.Invoke();
        }
    }
}
