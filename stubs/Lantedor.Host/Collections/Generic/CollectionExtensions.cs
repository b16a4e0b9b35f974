// Stand-in for the host's collection helpers.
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
    }
}
