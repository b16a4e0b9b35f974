// Stand-in for the host platform's per-class task serializer: messages of one class run one after the other, classes run side by side; each message gets the class's timeout as a cancellation.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Diagnostics.Logging;

namespace Lantedor.AccessControl.Utils
{
    public class MulticlassAsyncTaskSerializer<TMessage, TClass, TState> : IDisposable
    {
        private readonly object m_lock = new object();
        private readonly ILogger m_logger;
        private readonly Func<TMessage, TClass> m_classifier;
        private readonly Func<TClass, TimeSpan> m_timeout;
        private readonly Func<TState, TMessage, CancellationToken, Task<TState>> m_handler;
        private readonly Dictionary<TClass, Task> m_tails = new Dictionary<TClass, Task>();
        private readonly CancellationTokenSource m_disposed = new CancellationTokenSource();
        private TState m_state;

        private MulticlassAsyncTaskSerializer(ILogger logger, Func<TMessage, TClass> classifier, Func<TClass, TimeSpan> timeout, TState initialState, Func<TState, TMessage, CancellationToken, Task<TState>> handler)
        {
            m_logger = logger;
            m_classifier = classifier;
            m_timeout = timeout;
            m_state = initialState;
            m_handler = handler;
        }

        public static MulticlassAsyncTaskSerializer<TMessage, TClass, TState> Create(ILogger logger, Func<TMessage, TClass> classifier, Func<TClass, TimeSpan> timeout, TState initialState, Func<TState, TMessage, CancellationToken, Task<TState>> handler)
            => new MulticlassAsyncTaskSerializer<TMessage, TClass, TState>(logger, classifier, timeout, initialState, handler);

        /// <summary>Queues the message behind the others of its class; onFailure, when given, gets the handler's exception.</summary>
        public Task Enqueue(TMessage message, Action<Exception> onFailure)
        {
            var cls = m_classifier(message);
            lock (m_lock)
            {
                m_tails.TryGetValue(cls, out var tail);
                var next = (tail ?? Task.CompletedTask).ContinueWith(_ => RunAsync(cls, message, onFailure), TaskScheduler.Default).Unwrap();
                m_tails[cls] = next;
                return next;
            }
        }

        private async Task RunAsync(TClass cls, TMessage message, Action<Exception> onFailure)
        {
            if (m_disposed.IsCancellationRequested)
                return;
            using (var timeout = CancellationTokenSource.CreateLinkedTokenSource(m_disposed.Token))
            {
                timeout.CancelAfter(m_timeout(cls));
                try
                {
                    TState state;
                    lock (m_lock)
                        state = m_state;
                    var next = await m_handler(state, message, timeout.Token).ConfigureAwait(false);
                    lock (m_lock)
                        m_state = next;
                }
                catch (Exception ex)
                {
                    m_logger?.TraceWarning(ex, "Message {0} of class {1} failed", message, cls);
                    onFailure?.Invoke(ex);
                }
            }
        }

        public void Dispose()
        {
            m_disposed.Cancel();
        }
    }
}
