// Stand-in for the host platform's cache interface (values by key, with hit and miss counts).
using System;
using System.Collections.Generic;

namespace Lantedor.Utils
{
    public interface ICache<TKey, TValue> : IDisposable where TValue : class
    {
        DateTime LastCacheMissTime { get; }
        int CacheMissCount { get; }
        int CacheHitCount { get; }
        int Count { get; }
        bool TryGetValue(TKey key, out TValue value);
        void Add(TKey key, TValue value);
        void AddRange(IReadOnlyCollection<ValueTuple<TKey, TValue>> values);
        void Clear();
    }
}
