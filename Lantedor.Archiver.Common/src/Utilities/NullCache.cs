using System;
using System.Collections.Generic;
using System.Threading;
using Fasterflect;
using Lantedor.Diagnostics;
using Lantedor.Diagnostics.Logging;
using Lantedor.Diagnostics.Timing;
using Lantedor.Utils;

namespace Lantedor.Archiver.Common.Utilities
{
    /// <summary>
    /// A cache that never stores anything. Every lookup is a miss, which lets callers disable
    /// caching behind ICache.
    /// </summary>
    public class NullCache<TKey, TValue> : Disposable, ICache<TKey, TValue> where TValue : class
    {
        private int m_cacheMissCount;

        /// <summary>
        /// Gets the number of cache misses.
        /// </summary>
        public int CacheMissCount
        {
            get { return m_cacheMissCount; }
        }

        public int CacheHitCount => 0;

        /// <summary>
        /// Gets the <see cref="DateTime"/> of the last cache miss.
        /// </summary>
        public DateTime LastCacheMissTime { get; private set; } = TimeEx.UtcNow;

        /// <summary>
        /// Gets the number of items currently held in the cache.
        /// </summary>
        public int Count => 0;

        public bool TryGetValue(TKey key, out TValue value)
        {
            // Each lookup still records a miss and its time, so the miss statistics reflect real
            // demand.
            LastCacheMissTime = TimeEx.UtcNow;
            // The increment is interlocked so that concurrent lookups do not lose counts.
            Interlocked.Increment(ref m_cacheMissCount);
            value = default;
            return false;
        }

        /// <summary>
        /// Values are discarded, so Count always stays 0.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
        }

        public void AddRange(IReadOnlyCollection<ValueTuple<TKey, TValue>> values)
        {
        }

        public void Clear()
        {
        }
    }
}
