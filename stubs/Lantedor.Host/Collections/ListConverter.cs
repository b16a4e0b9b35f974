// Stand-in for the host platform's list converter: a list of one element type as a list of another it implements.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Collections
{
    public static class ListConverter
    {
        public static IList<T> ConvertTo<T>(IEnumerable source) => source.Cast<T>().ToList();
    }
}
