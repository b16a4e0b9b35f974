using System;
using System.Collections.Generic;
using System.Linq;
using Fasterflect;
using Lantedor.Diagnostics.Timing;
using Lantedor.Utils;
using Lantedor.ViewModels.Toolkit;

namespace Lantedor.Archiver.Common.Utilities
{
    /// <summary>
    /// Represents a simple cache that automatically evicts its oldest half in favor of more recent data when its item count grows beyond the specified maximum.
    /// </summary>
    public class SizeConstrainedAutoCache<TKey, TValue> : Disposable where TValue : class
    {
        private readonly SizeConstrainedCache<TKey, TValue> m_backingStore;
        /// <summary>
        /// Must return the same key for a given value every time. Otherwise re-adding a value
        /// leaves a stale entry under its old key.
        /// </summary>
        private readonly Func<TValue, TKey> m_keySelector;

        /// <summary>
        /// Gets the <see cref="DateTime"/> of the last cache miss.
        /// </summary>
        public DateTime LastCacheMissTime => m_backingStore.LastCacheMissTime;

        /// <summary>
        /// Gets the number of cache misses since the last clear.
        /// </summary>
        public int CacheMissCount => m_backingStore.CacheMissCount;

        /// <summary>
        /// Gets the number of cache hits since the last clear.
        /// </summary>
        public int CacheHitCount => m_backingStore.CacheHitCount;

        /// <summary>
        /// Gets the number of items currently held in the cache.
        /// </summary>
        public int Count => m_backingStore.Count;

        /// <summary>
        /// Initializes a new instance of the <see cref="SizeConstrainedAutoCache{TKey,TValue}"/> class.
        /// </summary>
        /// <param name="keySelector">Delegate used to extract the cache key from the passed value.</param>
        /// <param name="maximumElementCount">The maximum number of cached items. When this number is exceeded, the oldest half of the element will be removed every cache Add or AddRange.</param>
        public SizeConstrainedAutoCache(Func<TValue, TKey> keySelector, int maximumElementCount)
        {
            m_keySelector = keySelector;
            // Registered as a disposable member so that disposing this cache also disposes the
            // store and its lock.
            m_backingStore = AddDisposableMember(new SizeConstrainedCache<TKey, TValue>(maximumElementCount));
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return m_backingStore.TryGetValue(key, out value);
        }

        public void Add(TValue value)
        {
            // A value whose key already exists replaces the earlier one.
            m_backingStore.Add(m_keySelector(value), value);
        }

        public void AddRange(IReadOnlyCollection<TValue> values)
        {
            // Keys are computed and materialized before the store takes its lock. A throwing key
            // selector therefore leaves the cache unchanged.
            m_backingStore.AddRange(values.Select(v => (m_keySelector(v), v)).ToList());
        }

        public void Clear()
        {
            m_backingStore.Clear();
        }
    }
}
