// Stand-in for the host platform's string helpers.
using System;
using System.Collections.Generic;

namespace Lantedor.AccessControl.Utils
{
    public static class StringExtensions
    {
        public static string StringJoin(this IEnumerable<string> items, string separator) => string.Join(separator, items);
    }
}
