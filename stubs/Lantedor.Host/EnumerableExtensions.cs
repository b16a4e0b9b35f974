// Stand-in for the host platform's collection helpers.
using System.Collections.Generic;
using System.Linq;

namespace Lantedor
{
    public static class EnumerableExtensions
    {
        /// <summary>SequenceEqual that accepts null: two nulls are equal, one null is not.</summary>
        public static bool SafeSequenceEquals<T>(this IEnumerable<T> first, IEnumerable<T> second)
        {
            if (first == null || second == null)
                return first == null && second == null;
            return first.SequenceEqual(second);
        }

        /// <summary>The items' text joined with the separator.</summary>
        public static string StringJoin<T>(this IEnumerable<T> items, string separator) => string.Join(separator, items);

        /// <summary>True when the sequence is null or has no item.</summary>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> items) => items == null || !items.Any();
    }
}
