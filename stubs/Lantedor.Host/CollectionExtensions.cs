// Stand-in for the host platform's collection helpers (extension methods in namespace Lantedor):
// ForEach and ConvertAll over any sequence, Clone of a dictionary (StringJoin is in EnumerableExtensions).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor
{
    public static class CollectionExtensions
    {
        /// <summary>Runs <paramref name="action"/> on each item, in order.</summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }

        /// <summary>A new list with <paramref name="converter"/> applied to each item.</summary>
        public static List<TOutput> ConvertAll<TInput, TOutput>(this IEnumerable<TInput> source, Func<TInput, TOutput> converter)
            => source.Select(converter).ToList();

        /// <summary>A new dictionary with the same entries and comparer (the keys and values are not copied).</summary>
        public static Dictionary<TKey, TValue> Clone<TKey, TValue>(this Dictionary<TKey, TValue> source)
            => new Dictionary<TKey, TValue>(source, source.Comparer);
    }
}
