// Stand-in for the host platform's batched actor: messages posted from any thread are handled in order, a batch at a time, on one logical thread; each batch turns the state into the next one.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Tools;
using Lantedor.Diagnostics.Logging;

namespace Lantedor.AccessControl.Utils
{
    public abstract class StatefulMessageBasedServiceBatched<TMessage, TState> : IDisposable
    {
        private readonly object m_lock = new object();
        private readonly Queue<TMessage> m_pending = new Queue<TMessage>();
        private readonly IThreadPool m_threadPool;
        private bool m_running;
        private int m_disposed;

        protected StatefulMessageBasedServiceBatched(string friendlyName, IThreadPool threadPool, TState initialState)
        {
            FriendlyName = friendlyName;
            m_threadPool = threadPool;
            CurrentState = initialState;
            Logger = GlobalLogManager.CreateInstanceLogger(this, friendlyName);
        }

        public string FriendlyName { get; }

        protected ILogger Logger { get; }

        /// <summary>The state left by the last handled batch.</summary>
        protected TState CurrentState { get; private set; }

        protected bool IsDisposed => Volatile.Read(ref m_disposed) != 0;

        /// <summary>Handles one batch of messages, in the order they were posted.</summary>
        protected abstract Task<TState> Handler(TState enteringState, TMessage[] messages);

        public virtual void Post(TMessage message)
        {
            if (IsDisposed)
                return;
            lock (m_lock)
            {
                m_pending.Enqueue(message);
                if (m_running)
                    return;
                m_running = true;
            }
            if (m_threadPool != null)
                m_threadPool.QueueWorkItem(DrainAsync);
            else
                Task.Run(DrainAsync);
        }

        private async Task DrainAsync()
        {
            while (true)
            {
                TMessage[] batch;
                lock (m_lock)
                {
                    if (m_pending.Count == 0 || IsDisposed)
                    {
                        m_pending.Clear();
                        m_running = false;
                        return;
                    }
                    batch = m_pending.ToArray();
                    m_pending.Clear();
                }
                try
                {
                    CurrentState = await Handler(CurrentState, batch).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    Logger.TraceError(ex, "{0}: unhandled exception while handling {1} message(s)", FriendlyName, batch.Length);
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            if (Interlocked.Exchange(ref m_disposed, 1) != 0)
                return;
            Dispose(true);
            (Logger as IDisposable)?.Dispose();
        }
    }
}
