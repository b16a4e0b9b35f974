/*
 * Holds one value from a fetch delegate and fetches it again on the first Get after its lifetime
 * has run out. Get and Invalidate share one lock, so at most one fetch runs at a time and other
 * callers wait for it. The clock is a delegate that defaults to UTC.
 */
using System;

namespace TelroTo.Modules.Core.Caching
{
    /// <summary>
    /// One value, fetched again once it is older than its lifetime. A failed fetch is not cached.
    /// </summary>
    public class ExpiringCache<T>
    {
        private readonly object _lock = new object();
        private readonly Func<T> _fetch;
        private readonly TimeSpan _lifetime;
        private readonly Func<DateTime> _now;
        private T _value;
        private DateTime _fetchedAt;
        private bool _hasValue;

        public ExpiringCache(Func<T> fetch, TimeSpan lifetime, Func<DateTime> now = null)
        {
            _fetch = fetch;
            _lifetime = lifetime;
            _now = now ?? (() => DateTime.UtcNow);
        }

        public T Get()
        {
            lock (_lock)
            {
                var now = _now();
                // Age equal to the lifetime already counts as stale: with a 5-minute lifetime, a
                // value fetched at 10:00 is fetched again by a Get at 10:05.
                if (!_hasValue || now - _fetchedAt >= _lifetime)
                {
                    // If the fetch throws, no field has changed yet and the lock is released, so
                    // the next Get simply tries again.
                    _value = _fetch();
                    // The time read before the fetch is stored, so a slow fetch's own duration
                    // counts against the lifetime.
                    _fetchedAt = now;
                    _hasValue = true;
                }
                return _value;
            }
        }

        public void Invalidate()
        {
            lock (_lock)
            {
                _hasValue = false;
                _value = default(T);
            }
        }
    }
}
