// Stand-in for the host platform's enumerable helpers (static forms of the LINQ calls).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor
{
    public static class EnumerableExtras
    {
        /// <summary>Removes the given keys from the dictionary.</summary>
        public static void RemoveAll<TKey, TValue>(IDictionary<TKey, TValue> dictionary, IEnumerable<TKey> keys)
        {
            foreach (var key in keys)
                dictionary.Remove(key);
        }

        public static IEnumerable<IGrouping<TKey, T>> GroupBy<T, TKey>(IEnumerable<T> source, Func<T, TKey> key)
            => Enumerable.GroupBy(source, key);

        public static bool Any<T>(IEnumerable<T> source, Func<T, bool> predicate)
            => Enumerable.Any(source, predicate);

        public static IEnumerable<T> Distinct<T>(IEnumerable<T> source)
            => Enumerable.Distinct(source);
        public static IEnumerable<T> Cast<T>(System.Collections.IEnumerable source)
            => Enumerable.Cast<T>(source);
    }
}
