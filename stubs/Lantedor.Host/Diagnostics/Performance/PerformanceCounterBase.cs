// Stand-in for the host platform's performance counters. Windows performance counters don't exist here: a counter
// is a value kept in this process, shared by every counter opened on the same definition.
using System;
using System.Threading;

namespace Lantedor.Diagnostics.Performance
{
    public abstract class PerformanceCounterBase : IDisposable
    {
        private PerformanceCounterDefinition.Value m_value;

        internal void Attach(PerformanceCounterDefinition.Value value) => m_value = value;

        public bool IsOpened => m_value != null;

        public long RawValue
        {
            get => m_value?.Raw ?? 0;
            set { if (m_value == null) throw new ObjectDisposedException(GetType().Name); Interlocked.Exchange(ref m_value.Raw, value); }
        }

        public long Increment() => IncrementBy(1);

        public long IncrementBy(long value)
        {
            if (m_value == null) throw new ObjectDisposedException(GetType().Name);
            return Interlocked.Add(ref m_value.Raw, value);
        }

        public void Dispose() => m_value = null;
    }
}
