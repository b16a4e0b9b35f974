// Stand-in for the host platform's memory library: a pool that keeps returned arrays and lends them again.
using System.Collections.Concurrent;

namespace Lantedor.Memory
{
    public class SharedBufferPool : ISharedBufferPool
    {
        private readonly ConcurrentBag<byte[]> m_free = new ConcurrentBag<byte[]>();

        public IBuffer GetBuffer(int size, string owner)
        {
            byte[] array = null;
            var skipped = new System.Collections.Generic.List<byte[]>();
            while (m_free.TryTake(out var candidate))
            {
                if (candidate.Length >= size) { array = candidate; break; }
                skipped.Add(candidate);
            }
            foreach (var small in skipped)
                m_free.Add(small);
            return new PooledBuffer(this, array ?? new byte[size], size);
        }

        private sealed class PooledBuffer : IBuffer
        {
            private SharedBufferPool m_pool;

            public PooledBuffer(SharedBufferPool pool, byte[] data, int size)
            {
                m_pool = pool;
                Data = data;
                Size = size;
            }

            public byte[] Data { get; }
            public int Size { get; }

            public void Dispose()
            {
                m_pool?.m_free.Add(Data);
                m_pool = null;
            }
        }
    }
}
