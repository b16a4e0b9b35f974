/*
 * Treats a null sequence and a sequence with no elements the same way; Any stops at the first
 * element.
 */
using System.Collections.Generic;
using System.Linq;

namespace TelroTo.Common.Extensions
{
    public static class EnumerableExtensions
    {
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> list)
        {
            return list == null || !list.Any();
        }
    }
}
