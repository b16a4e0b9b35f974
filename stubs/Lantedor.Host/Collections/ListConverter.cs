// Stand-in for the host platform's list conversion: the items of a list as another type they derive from or implement.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Collections
{
    public static class ListConverter
    {
        public static List<T> ConvertTo<T>(IEnumerable items) => items.Cast<T>().ToList();
    }
}
