// Stand-in for Lantedor.Windows.Controls.ObservableDictionary (host toolkit's dictionary that notifies bindings of changes, assembly Lantedor.Windows.Controls).
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Lantedor.Windows.Controls
{
    public class ObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        private readonly Dictionary<TKey, TValue> m_items = new Dictionary<TKey, TValue>();

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public TValue this[TKey key]
        {
            get => m_items[key];
            set
            {
                m_items[key] = value;
                OnChanged();
            }
        }

        public ICollection<TKey> Keys => m_items.Keys;

        public ICollection<TValue> Values => m_items.Values;

        public int Count => m_items.Count;

        public bool IsReadOnly => false;

        public void Add(TKey key, TValue value)
        {
            m_items.Add(key, value);
            OnChanged();
        }

        public bool Remove(TKey key)
        {
            bool removed = m_items.Remove(key);
            if (removed)
            {
                OnChanged();
            }
            return removed;
        }

        public void Clear()
        {
            m_items.Clear();
            OnChanged();
        }

        public bool ContainsKey(TKey key) => m_items.ContainsKey(key);

        public bool TryGetValue(TKey key, out TValue value) => m_items.TryGetValue(key, out value);

        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);

        bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item) => ((ICollection<KeyValuePair<TKey, TValue>>)m_items).Contains(item);

        void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) => ((ICollection<KeyValuePair<TKey, TValue>>)m_items).CopyTo(array, arrayIndex);

        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
        {
            bool removed = ((ICollection<KeyValuePair<TKey, TValue>>)m_items).Remove(item);
            if (removed)
            {
                OnChanged();
            }
            return removed;
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => m_items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => m_items.GetEnumerator();

        private void OnChanged()
        {
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
        }
    }
}
