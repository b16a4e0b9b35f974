// Stand-in for the host platform's log helpers: a collection written into a log's details, one item a line.
using System;
using System.Collections.Generic;

namespace Lantedor.Utils
{
    public static class LogItemsExtensions
    {
        public static string ToLogItems<T>(this IEnumerable<T> items)
            => items == null ? string.Empty : string.Join(Environment.NewLine, items);
    }
}
