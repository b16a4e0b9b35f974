// Stand-in for the host's observable collection that adds or removes many items with one Reset notification.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Lantedor.Collections
{
    public class RangeObservableCollection<T> : ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items.ToList())
            {
                Items.Add(item);
            }
            RaiseReset();
        }

        /// <summary>Removes the items; true when at least one was there.</summary>
        public bool Remove(IEnumerable<T> items)
        {
            bool removed = false;
            foreach (var item in items.ToList())
            {
                removed |= Items.Remove(item);
            }
            RaiseReset();
            return removed;
        }

        private void RaiseReset()
        {
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
