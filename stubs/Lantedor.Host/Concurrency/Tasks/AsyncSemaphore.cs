// Stand-in for the host platform's async semaphore: at most the given count of holders at once; a slot is
// taken asynchronously and given back by disposing what TakeOneAsync returns.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Concurrency.Tasks
{
    public class AsyncSemaphore
    {
        private readonly SemaphoreSlim m_semaphore;

        public AsyncSemaphore(int count)
        {
            m_semaphore = new SemaphoreSlim(count, count);
        }

        public int AvailableCount => m_semaphore.CurrentCount;

        public async Task<IDisposable> TakeOneAsync(CancellationToken ct)
        {
            await m_semaphore.WaitAsync(ct).ConfigureAwait(false);
            return new Slot(m_semaphore);
        }

        private sealed class Slot : IDisposable
        {
            private SemaphoreSlim m_semaphore;

            public Slot(SemaphoreSlim semaphore)
            {
                m_semaphore = semaphore;
            }

            public void Dispose()
            {
                Interlocked.Exchange(ref m_semaphore, null)?.Release();
            }
        }
    }
}
