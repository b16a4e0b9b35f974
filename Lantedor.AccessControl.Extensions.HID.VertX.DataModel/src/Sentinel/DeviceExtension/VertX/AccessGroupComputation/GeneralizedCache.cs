/*
 * Caches a list of rule Guids for each entity, keyed by the subclass's GetKey and filled by its
 * Compute. Lookup returns the stored result when it was evaluated at or after requestTime;
 * otherwise it recomputes and overwrites the entry. The store is a ConcurrentDictionary, so two
 * callers can compute the same key at once, and the last write wins.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Lantedor.Sentinel.DeviceExtension.VertX.AccessGroupComputation
{
    public abstract class GeneralizedCache<T>
    {
        /// <summary>
        /// entry validity duration.
        /// </summary>
        public static readonly TimeSpan EntryValidityDuration = TimeSpan.FromSeconds(10);

        private readonly IDictionary<Guid, PerGroupCache> _cached;

        private class PerGroupCache
        {
            public DateTime EvaluationDate { get; private set; }

            public IEnumerable<Guid> Result { get; private set; }

            public PerGroupCache(IEnumerable<Guid> result)
            {
                Result = result;
                EvaluationDate = DateTime.UtcNow;
            }
        }

        internal abstract Guid GetKey(T ent);

        internal abstract IEnumerable<Guid> Compute(T ent);

        protected GeneralizedCache()
        {
            _cached = new ConcurrentDictionary<Guid, PerGroupCache>();
        }

        public IEnumerable<Guid> Lookup(T gr, DateTime? requestTime = null)
        {
            // With no requestTime, an entry up to 10 seconds old is reused. A caller can demand
            // fresher data: an entry stored at T is recomputed for a request at T+3s.
            requestTime = requestTime ?? DateTime.UtcNow - TimeSpan.FromSeconds(10);

            Guid key = GetKey(gr);
            if (_cached.TryGetValue(key, out PerGroupCache cached))
            {
                if (cached.EvaluationDate >= requestTime)
                {
                    return cached.Result;
                }
            }

            IEnumerable<Guid> results = Compute(gr);
            PerGroupCache inserted = new PerGroupCache(results);
            _cached[key] = inserted;

            return results;
        }
    }
}
