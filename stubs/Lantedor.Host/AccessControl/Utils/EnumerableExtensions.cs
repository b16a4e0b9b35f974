// Stand-in for the host platform's enumerable helpers.
using System;
using System.Collections;
using System.Linq;

namespace Lantedor.AccessControl.Utils
{
    public static class EnumerableExtensions
    {
        /// <summary>"[a, b, c]", or "null" for null.</summary>
        public static string EnumerableToString(this IEnumerable e)
            => e == null ? "null" : "[" + string.Join(", ", e.Cast<object>().Select(x => x?.ToString() ?? "null")) + "]";
    }
}
