// Stand-in for the host's observable collection that can be filled in ranges and re-sorted in place.
namespace Lantedor.Collections
{
    public class SortableObservableCollection<T> : RangeObservableCollection<T>
    {
    }
}
