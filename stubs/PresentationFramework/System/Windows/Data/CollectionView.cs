// Stand-in for WPF's System.Windows.Data.CollectionView (tests under Mono): the base of the list views, through which
// compiled code reads a view's item count and items by position.
namespace System.Windows.Data
{
    public abstract class CollectionView
    {
        public abstract int Count { get; }

        public abstract object GetItemAt(int index);
    }
}
