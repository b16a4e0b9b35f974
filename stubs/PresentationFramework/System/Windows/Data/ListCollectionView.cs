// Stand-in for WPF's System.Windows.Data.ListCollectionView (tests under Mono): the items of a list
// that pass the filter, sorted by the values of the properties its sort descriptions name; no grouping.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;

namespace System.Windows.Data
{
    public class ListCollectionView : CollectionView, ICollectionView
    {
        private readonly IList m_list;
        /// <summary>
        /// Starts before the first item; WPF's ListCollectionView starts on the first one if any.
        /// </summary>
        private int m_position = -1;

        public ListCollectionView(IList list) => m_list = list;

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event CurrentChangingEventHandler CurrentChanging;
        public event EventHandler CurrentChanged;

        public CultureInfo Culture { get; set; }
        public IEnumerable SourceCollection => m_list;
        public Predicate<object> Filter { get; set; }
        public bool CanFilter => true;
        public override SortDescriptionCollection SortDescriptions { get; } = new SortDescriptionCollection();
        public bool CanSort => true;
        public bool CanGroup => false;
        public ObservableCollection<GroupDescription> GroupDescriptions { get; } = new ObservableCollection<GroupDescription>();
        public ReadOnlyObservableCollection<object> Groups => null;
        public bool IsEmpty => !Items.Any();
        public object CurrentItem => m_position >= 0 && m_position < Items.Count() ? Items.ElementAt(m_position) : null;
        public int CurrentPosition => m_position;
        public bool IsCurrentAfterLast => m_position >= Items.Count();
        public bool IsCurrentBeforeFirst => m_position < 0;

        /// <summary>
        /// Changes to Filter and SortDescriptions raise no CollectionChanged here, while WPF
        /// refreshes at once; sort keys are top-level properties only, not WPF property paths.
        /// </summary>
        private IEnumerable<object> Items
        {
            get
            {
                var items = m_list.Cast<object>().Where(i => Filter == null || Filter(i));
                IOrderedEnumerable<object> sorted = null;
                foreach (var sort in SortDescriptions)
                {
                    Func<object, object> key = i => i.GetType().GetProperty(sort.PropertyName)?.GetValue(i);
                    var descending = sort.Direction == ListSortDirection.Descending;
                    sorted = sorted == null
                        ? (descending ? items.OrderByDescending(key, Comparer<object>.Default) : items.OrderBy(key, Comparer<object>.Default))
                        : (descending ? sorted.ThenByDescending(key, Comparer<object>.Default) : sorted.ThenBy(key, Comparer<object>.Default));
                }
                return sorted ?? items;
            }
        }

        public bool Contains(object item) => Items.Contains(item);

        public override void Refresh() => CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

        public IDisposable DeferRefresh() => new Deferral(this);

        public bool MoveCurrentToFirst() => MoveCurrentToPosition(0);
        public bool MoveCurrentToLast() => MoveCurrentToPosition(Items.Count() - 1);
        public bool MoveCurrentToNext() => MoveCurrentToPosition(m_position + 1);
        public bool MoveCurrentToPrevious() => MoveCurrentToPosition(m_position - 1);
        public bool MoveCurrentTo(object item) => MoveCurrentToPosition(Items.ToList().IndexOf(item));

        /// <summary>
        /// Takes any position, and its CurrentChanging cannot be cancelled; WPF throws outside -1
        /// to Count and honours Cancel.
        /// </summary>
        public bool MoveCurrentToPosition(int position)
        {
            CurrentChanging?.Invoke(this, new CurrentChangingEventArgs(false));
            m_position = position;
            CurrentChanged?.Invoke(this, EventArgs.Empty);
            return CurrentItem != null;
        }

        public IEnumerator GetEnumerator() => Items.GetEnumerator();

        /// <summary>The number of items that pass the filter.</summary>
        public override int Count => Items.Count();

        /// <summary>The item at this position among those that pass the filter.</summary>
        public override object GetItemAt(int index) => Items.ElementAt(index);

        private sealed class Deferral : IDisposable
        {
            private readonly ListCollectionView m_view;
            public Deferral(ListCollectionView view) => m_view = view;
            public void Dispose() => m_view.Refresh();
        }
    }
}
