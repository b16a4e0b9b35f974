// Stand-in for the host platform's object helpers (Lantedor.Extensions).
using System.Collections.Generic;

namespace Lantedor.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>A new list that holds the one item.</summary>
        public static List<T> ObjectToList<T>(this T item)
        {
            return new List<T> { item };
        }
    }
}
