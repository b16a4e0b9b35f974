// Stand-in for the host platform's memory library: base of reference-counted data, created with one reference.
using System;
using System.Threading;

namespace Lantedor.Memory
{
    public abstract class ReferenceCountedBase : IReferencableData
    {
        private int m_count = 1;

        public int ReferenceCount => Volatile.Read(ref m_count);

        public int AddRef()
        {
            var count = Interlocked.Increment(ref m_count);
            if (count <= 1)
                throw new ObjectDisposedException(GetType().Name);
            return count;
        }

        public int Release()
        {
            var count = Interlocked.Decrement(ref m_count);
            if (count == 0)
                OnFinalRelease();
            else if (count < 0)
                throw new InvalidOperationException(GetType().Name + " released more times than referenced");
            return count;
        }

        /// <summary>Called when the last reference is given back.</summary>
        protected virtual void OnFinalRelease()
        {
        }
    }
}
