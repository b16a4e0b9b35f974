// Stand-in for the host's collection helpers.
using System;
using System.Collections.Generic;

namespace Lantedor.Collections.Generic
{
    public static class CollectionExtensions
    {
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }

        /// <summary>The first item with the smallest key; default when there is none.</summary>
        public static T MinBy<T, TKey>(this IEnumerable<T> items, Func<T, TKey> key) => Best(items, key, -1);

        /// <summary>The first item with the largest key; default when there is none.</summary>
        public static T MaxBy<T, TKey>(this IEnumerable<T> items, Func<T, TKey> key) => Best(items, key, 1);

        private static T Best<T, TKey>(IEnumerable<T> items, Func<T, TKey> key, int sign)
        {
            var comparer = Comparer<TKey>.Default;
            T best = default(T);
            TKey bestKey = default(TKey);
            bool any = false;
            foreach (var item in items)
            {
                TKey k = key(item);
                if (!any || sign * comparer.Compare(k, bestKey) > 0)
                {
                    best = item;
                    bestKey = k;
                    any = true;
                }
            }
            return best;
        }

        /// <summary>Removes each of the items from the collection; the number removed.</summary>
        public static int RemoveAll<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            int removed = 0;
            foreach (var item in new List<T>(items))
            {
                if (collection.Remove(item))
                    removed++;
            }
            return removed;
        }

        /// <summary>Lets a key/value pair be taken apart as (key, value).</summary>
        public static void Deconstruct<TKey, TValue>(this KeyValuePair<TKey, TValue> pair, out TKey key, out TValue value)
        {
            key = pair.Key;
            value = pair.Value;
        }
    }
}
