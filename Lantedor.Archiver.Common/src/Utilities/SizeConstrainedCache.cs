using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Fasterflect;
using Lantedor.Diagnostics;
using Lantedor.Diagnostics.Timing;
using Lantedor.Utils;
using Lantedor.ViewModels.Toolkit;

namespace Lantedor.Archiver.Common.Utilities
{
    public class SizeConstrainedCache<TKey, TValue> : Disposable, ICache<TKey, TValue> where TValue : class
    {
        /// <summary>
        /// Each entry keeps the time it was stored, and eviction order follows that time.
        /// </summary>
        private readonly Dictionary<TKey, (TValue value, DateTime lastCachedTime)> m_cache = new();
        private readonly ReaderWriterLockSlim m_lock;
        private readonly int m_maximumElementCount;

        /// <summary>
        /// Gets the <see cref="DateTime"/> of the last cache miss.
        /// </summary>
        public DateTime LastCacheMissTime { get; private set; }

        /// <summary>
        /// Gets the number of cache misses since the last clear.
        /// </summary>
        public int CacheMissCount { get; private set; }

        /// <summary>
        /// Gets the number of cache hits since the last clear.
        /// </summary>
        public int CacheHitCount { get; private set; }

        /// <summary>
        /// Gets the number of items currently held in the cache.
        /// </summary>
        public int Count
        {
            get
            {
                using (m_lock.ReadLock())
                {
                    return m_cache.Count;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SizeConstrainedCache{TKey,TValue}"/> class.
        /// </summary>
        /// <param name="maximumElementCount">The maximum number of cached items. When this number is exceeded, the oldest half of the elements will be removed every Add or AddRange call.</param>
        public SizeConstrainedCache(int maximumElementCount)
        {
            m_maximumElementCount = maximumElementCount;
            m_lock = AddDisposableMember(new ReaderWriterLockSlim());
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            using (m_lock.ReadLock())
            {
                if (m_cache.TryGetValue(key, out var cachedValue))
                {
                    value = cachedValue.value;
                    cachedValue.lastCachedTime = DateTime.UtcNow;
                    CacheHitCount += 1;
                    return true;
                }

                LastCacheMissTime = TimeEx.UtcNow;
                CacheMissCount += 1;
                value = null;
                return false;
            }
        }

        public void Add(TKey key, TValue value)
        {
            using (m_lock.WriteLock())
            {
                // Re-adding an existing key replaces its value and resets its time.
                this.m_cache[key] = (value, DateTime.UtcNow);
                CheckSizeConstraint();
            }
        }

        public void AddRange(IReadOnlyCollection<(TKey, TValue)> values)
        {
            // One timestamp is used for the whole batch, so batch items tie in eviction order.
            var now = DateTime.UtcNow;
            using (m_lock.WriteLock())
            {
                foreach (var item in values)
                {
                    m_cache[item.Item1] = (item.Item2, now);
                }

                CheckSizeConstraint();
            }
        }

        public void Clear()
        {
            using (m_lock.WriteLock())
            {
                m_cache.Clear();
            }
        }

        /// <summary>
        /// The caller must hold the write lock.
        /// </summary>
        private void CheckSizeConstraint()
        {
            // Eviction runs only once the count exceeds the maximum. For example, with a maximum
            // of 100, the 101st item triggers removal of 101 / 2 = 50 oldest entries, leaving 51.
            if (m_cache.Count > m_maximumElementCount)
            {
                // Keys are materialized with ToList before removal, so the dictionary is not
                // modified while being enumerated.
                m_cache.RemoveAll(m_cache.OrderBy(e => e.Value.lastCachedTime).Take(m_cache.Count / 2).Select(e => e.Key).ToList());
            }
        }
    }
}
