// Stand-in for WPF's System.Windows.Data.CollectionViewSource (tests under Mono): one view per collection.
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace System.Windows.Data
{
    public class CollectionViewSource
    {
        private static readonly ConditionalWeakTable<object, ListCollectionView> s_views = new ConditionalWeakTable<object, ListCollectionView>();

        public static ICollectionView GetDefaultView(object source) =>
            source == null ? null : s_views.GetValue(source, s => new ListCollectionView((IList)s));
    }
}
