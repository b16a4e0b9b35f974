// Stand-in for the host platform's Lantedor.Collections.Sorting.QuickSorter: sorts an array in place by its items' IComparable order.
using System;

namespace Lantedor.Collections.Sorting
{
    public class QuickSorter
    {
        public void Sort(Array items)
        {
            Array.Sort(items);
        }
    }
}
