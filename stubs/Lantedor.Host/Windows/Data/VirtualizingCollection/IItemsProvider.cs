// Stand-in for the host platform's source of a virtualizing collection: counts its items and fetches them a page at a time.
using System.Collections.Generic;

namespace Lantedor.Windows.Data.VirtualizingCollection
{
    public interface IItemsProvider<T>
    {
        int FetchCount();

        IList<T> FetchRange(int startIndex, int count);
    }
}
