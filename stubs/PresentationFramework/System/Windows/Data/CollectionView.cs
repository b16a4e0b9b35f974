// Stand-in for WPF's System.Windows.Data.CollectionView (tests under Mono): the base of the list views, through which
// compiled code reads a view's item count, items by position and sort order, and refreshes it.
using System.ComponentModel;

namespace System.Windows.Data
{
    public abstract class CollectionView
    {
        public virtual SortDescriptionCollection SortDescriptions => SortDescriptionCollection.Empty;

        public abstract void Refresh();

        public abstract int Count { get; }

        public abstract object GetItemAt(int index);
    }
}
