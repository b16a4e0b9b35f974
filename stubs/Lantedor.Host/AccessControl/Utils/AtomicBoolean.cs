// Stand-in for the host platform's lock-free boolean.
using System;
using System.Threading;

namespace Lantedor.AccessControl.Utils
{
    public class AtomicBoolean
    {
        private int m_value;
        public AtomicBoolean(bool value = false) { m_value = value ? 1 : 0; }
        public bool Value
        {
            get => Volatile.Read(ref m_value) != 0;
            set => Volatile.Write(ref m_value, value ? 1 : 0);
        }
        public void Set(bool value) => Value = value;
        /// <summary>Sets <paramref name="newValue"/> when the current value is <paramref name="expected"/>; true when it did.</summary>
        public bool CompareAndSwap(bool newValue, bool expected)
        {
            int n = newValue ? 1 : 0, e = expected ? 1 : 0;
            return Interlocked.CompareExchange(ref m_value, n, e) == e;
        }
    }
}
