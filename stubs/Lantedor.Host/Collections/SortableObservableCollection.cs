// Stand-in for the host's observable collection that can sort itself in place (Lantedor.Collections).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Lantedor.Collections
{
    public class SortableObservableCollection<T> : ObservableCollection<T>
    {
        public SortableObservableCollection()
        {
        }

        public SortableObservableCollection(IEnumerable<T> items)
            : base(items)
        {
        }

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items.ToList())
            {
                Add(item);
            }
        }

        public void ForEach(Action<T> action)
        {
            foreach (var item in this.ToList())
            {
                action(item);
            }
        }

        public void Sort<TKey>(Func<T, TKey> keySelector, IComparer<TKey> comparer)
        {
            var sorted = this.OrderBy(keySelector, comparer).ToList();
            for (var i = 0; i < sorted.Count; i++)
            {
                var oldIndex = IndexOf(sorted[i]);
                if (oldIndex != i)
                {
                    Move(oldIndex, i);
                }
            }
        }

        public void Sort<TKey>(Func<T, TKey> keySelector, System.ComponentModel.ListSortDirection direction)
        {
            var sorted = (direction == System.ComponentModel.ListSortDirection.Ascending
                ? this.OrderBy(keySelector)
                : this.OrderByDescending(keySelector)).ToList();
            for (var i = 0; i < sorted.Count; i++)
            {
                var oldIndex = IndexOf(sorted[i]);
                if (oldIndex != i)
                {
                    Move(oldIndex, i);
                }
            }
        }

        public void Sort<TKey>(Func<T, TKey> keySelector)
        {
            Sort(keySelector, Comparer<TKey>.Default);
        }
    }
}
