// Stand-in for the host platform's swappable reference: compare-and-swap loop.
using System;
using System.Threading;

namespace Lantedor.AccessControl.Utils
{
    public class Ref<T> : IRef<T> where T : class
    {
        private T m_value;
        public Ref(T value) { m_value = value; }
        public T Value => Volatile.Read(ref m_value);
        public T Swap(Func<T, T> f)
        {
            while (true)
            {
                var old = Volatile.Read(ref m_value);
                if (ReferenceEquals(Interlocked.CompareExchange(ref m_value, f(old), old), old))
                    return old;
            }
        }
    }
}
