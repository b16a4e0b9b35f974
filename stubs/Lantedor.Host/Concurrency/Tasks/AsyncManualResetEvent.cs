// Stand-in for the host platform's concurrency library: a manual-reset event that can be awaited.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Concurrency.Tasks
{
    public sealed class AsyncManualResetEvent : IDisposable
    {
        private volatile TaskCompletionSource<bool> m_source = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

        public AsyncManualResetEvent(bool initialState)
        {
            if (initialState)
                m_source.TrySetResult(true);
        }

        public Task WaitAsync() => m_source.Task;

        public void Set() => m_source.TrySetResult(true);

        public void Reset()
        {
            while (true)
            {
                var source = m_source;
                if (!source.Task.IsCompleted)
                    return;
                if (Interlocked.CompareExchange(ref m_source, new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously), source) == source)
                    return;
            }
        }

        public void Dispose() => m_source.TrySetCanceled();

        /// <summary>Waits for the event to be set; cancelled when the token is cancelled first.</summary>
        public async Task WaitAsync(CancellationToken cancellationToken)
        {
            var cancelled = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            using (cancellationToken.Register(() => cancelled.TrySetCanceled(cancellationToken)))
                await await Task.WhenAny(m_source.Task, cancelled.Task).ConfigureAwait(false);
        }
    }
}
