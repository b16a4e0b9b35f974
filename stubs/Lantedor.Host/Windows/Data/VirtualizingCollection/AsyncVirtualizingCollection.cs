// Stand-in for the host platform's asynchronous data-virtualizing list (Lantedor.Windows.Data.VirtualizingCollection.AsyncVirtualizingCollection<T>): counts and fetches a page at a time through its IItemsProvider on queued work, shows an empty value for items not loaded yet, and tells the UI through its synchronization context.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;

namespace Lantedor.Windows.Data.VirtualizingCollection
{
    public abstract class AsyncVirtualizingCollection<T> : IList<T>, IList, INotifyCollectionChanged, INotifyPropertyChanged
    {
        /// <summary>The loaded pages by page index; a null page is being fetched.</summary>
        protected readonly Dictionary<int, IList<T>> m_pages = new Dictionary<int, IList<T>>();

        private int m_count = -1;
        private bool m_isLoading;
        private Timer m_deferredCountTimer;

        protected AsyncVirtualizingCollection(IItemsProvider<T> itemsProvider, int pageSize)
        {
            ItemsProvider = itemsProvider ?? throw new ArgumentNullException(nameof(itemsProvider));
            PageSize = pageSize > 0 ? pageSize : throw new ArgumentOutOfRangeException(nameof(pageSize));
            SynchronizationContext = SynchronizationContext.Current ?? new SynchronizationContext();
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler IsLoadingChanged;

        public IItemsProvider<T> ItemsProvider { get; }

        public int PageSize { get; }

        /// <summary>The context the collection was made on; notifications are raised there.</summary>
        protected SynchronizationContext SynchronizationContext { get; }

        public bool IsLoading
        {
            get => m_isLoading;
            private set
            {
                if (m_isLoading != value)
                {
                    m_isLoading = value;
                    IsLoadingChanged?.Invoke(this, EventArgs.Empty);
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsLoading)));
                }
            }
        }

        /// <summary>The item count; the first read starts counting and gives 0 until the count is known.</summary>
        public int Count
        {
            get
            {
                if (m_count < 0)
                {
                    m_count = 0;
                    InvalidateCount();
                }
                return m_count;
            }
        }

        public T this[int index]
        {
            get
            {
                if (index < 0 || index >= Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(index));
                }

                int pageIndex = index / PageSize;
                int pageOffset = index % PageSize;
                IList<T> page;
                lock (m_pages)
                {
                    m_pages.TryGetValue(pageIndex, out page);
                }
                if (page == null)
                {
                    RequestPage(pageIndex);
                    return GetEmptyValue();
                }
                return pageOffset < page.Count ? page[pageOffset] : GetEmptyValue();
            }
            set => throw new NotSupportedException();
        }

        object IList.this[int index]
        {
            get => this[index];
            set => throw new NotSupportedException();
        }

        public bool IsReadOnly => true;

        bool IList.IsFixedSize => false;

        object ICollection.SyncRoot => m_pages;

        bool ICollection.IsSynchronized => false;

        /// <summary>Counts the items again on queued work; the count and a reset are published when done.</summary>
        public IAsyncResult InvalidateCount()
        {
            IsLoading = true;
            return Enqueue(() =>
            {
                int count = ItemsProvider.FetchCount();
                SynchronizationContext.Send(LoadCountCompleted, count);
            }, null, null);
        }

        /// <summary>Counts again once this delay has passed without another such call.</summary>
        public void DeferInvalidateCount(TimeSpan delay)
        {
            m_deferredCountTimer?.Dispose();
            m_deferredCountTimer = new Timer(_ => SynchronizationContext.Post(__ => InvalidateCount(), null), null, delay, Timeout.InfiniteTimeSpan);
        }

        /// <summary>Fetches, on queued work, the pages holding these items.</summary>
        public IAsyncResult BeginFetchRange(int startIndex, int count)
        {
            int firstPage = Math.Max(0, startIndex) / PageSize;
            int lastPage = Math.Max(startIndex, startIndex + count - 1) / PageSize;
            IsLoading = true;
            return Enqueue(() =>
            {
                for (int pageIndex = firstPage; pageIndex <= lastPage; pageIndex++)
                {
                    IList<T> page = FetchPage(pageIndex);
                    SynchronizationContext.Send(LoadPageCompleted, new object[] { pageIndex, page });
                }
            }, null, null);
        }

        /// <summary>Drops every loaded page but the first, to free memory; dropped pages load again when read.</summary>
        public void Cleanup()
        {
            lock (m_pages)
            {
                foreach (int pageIndex in m_pages.Keys.Where(key => key != 0 && m_pages[key] != null).ToList())
                {
                    m_pages.Remove(pageIndex);
                }
            }
        }

        public virtual void Clear()
        {
            lock (m_pages)
            {
                m_pages.Clear();
            }
            m_count = -1;
            OnCollectionReset();
        }

        public int IndexOf(T item)
        {
            lock (m_pages)
            {
                foreach (var pair in m_pages.Where(pair => pair.Value != null))
                {
                    int offset = pair.Value.IndexOf(item);
                    if (offset >= 0)
                    {
                        return pair.Key * PageSize + offset;
                    }
                }
            }
            return -1;
        }

        public bool Contains(T item) => IndexOf(item) >= 0;

        /// <summary>Takes a loaded item out of its page and out of the count.</summary>
        public bool Remove(T item)
        {
            bool removed = false;
            lock (m_pages)
            {
                foreach (var page in m_pages.Values.Where(page => page != null))
                {
                    if (page.Remove(item))
                    {
                        removed = true;
                        break;
                    }
                }
            }
            if (removed)
            {
                m_count = Math.Max(0, m_count - 1);
                OnCollectionReset();
            }
            return removed;
        }

        /// <summary>The loaded items, in order; items not loaded are skipped and the pending page work is dropped.</summary>
        public IEnumerator<T> GetEnumerator()
        {
            List<T> loaded;
            bool complete;
            lock (m_pages)
            {
                var pages = m_pages.Where(pair => pair.Value != null).OrderBy(pair => pair.Key).ToList();
                loaded = pages.SelectMany(pair => pair.Value).ToList();
                complete = loaded.Count >= Math.Max(m_count, 0);
            }
            if (!complete)
            {
                OnUndesiredEnumerationDetected();
            }
            return loaded.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void CopyTo(T[] array, int arrayIndex)
        {
            foreach (var item in this)
            {
                array[arrayIndex++] = item;
            }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            foreach (var item in this)
            {
                array.SetValue(item, index++);
            }
        }

        void ICollection<T>.Add(T item) => throw new NotSupportedException();

        void IList<T>.Insert(int index, T item) => throw new NotSupportedException();

        void IList<T>.RemoveAt(int index) => throw new NotSupportedException();

        int IList.Add(object value) => throw new NotSupportedException();

        bool IList.Contains(object value) => value is T item && Contains(item);

        int IList.IndexOf(object value) => value is T item ? IndexOf(item) : -1;

        void IList.Insert(int index, object value) => throw new NotSupportedException();

        void IList.Remove(object value)
        {
            if (value is T item)
            {
                Remove(item);
            }
        }

        void IList.RemoveAt(int index) => throw new NotSupportedException();

        /// <summary>What an item not loaded yet shows.</summary>
        protected virtual T GetEmptyValue() => default(T);

        /// <summary>Asks the provider for one page.</summary>
        protected IList<T> FetchPage(int pageIndex)
        {
            return ItemsProvider.FetchRange(pageIndex * PageSize, PageSize);
        }

        /// <summary>Stores a fetched page.</summary>
        protected void PopulatePage(int pageIndex, IList<T> page)
        {
            lock (m_pages)
            {
                m_pages[pageIndex] = page;
            }
            OnItemsAddedToCache(page);
        }

        /// <summary>On the synchronization context: a page came (state: page index, page); it is stored if it was pending.</summary>
        protected void LoadPageCompleted(object state)
        {
            var args = (object[])state;
            int pageIndex = (int)args[0];
            var page = (IList<T>)args[1];
            IList<T> current;
            lock (m_pages)
            {
                m_pages.TryGetValue(pageIndex, out current);
            }
            if (current == null && page != null)
            {
                PopulatePage(pageIndex, page);
            }
            IsLoading = false;
            OnCollectionReset();
        }

        /// <summary>Runs work in the background; the result completes once it has run.</summary>
        protected virtual IAsyncResult Enqueue(Action method, AsyncCallback callback, object state)
        {
            var result = new AsyncResult<object>(callback, state);
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    method();
                    result.Complete((object)null);
                }
                catch (Exception ex)
                {
                    result.Complete(ex);
                }
            });
            return result;
        }

        /// <summary>Called when the whole list is enumerated before it is loaded; nothing by default.</summary>
        protected virtual void OnUndesiredEnumerationDetected()
        {
        }

        /// <summary>Called when fetched items are stored; nothing by default.</summary>
        protected virtual void OnItemsAddedToCache(IList<T> items)
        {
        }

        private void RequestPage(int pageIndex)
        {
            lock (m_pages)
            {
                if (m_pages.ContainsKey(pageIndex))
                {
                    return;
                }
                m_pages.Add(pageIndex, null);
            }
            IsLoading = true;
            Enqueue(() =>
            {
                IList<T> page = FetchPage(pageIndex);
                SynchronizationContext.Post(LoadPageCompleted, new object[] { pageIndex, page });
            }, null, null);
        }

        private void LoadCountCompleted(object state)
        {
            m_count = (int)state;
            IsLoading = false;
            OnCollectionReset();
        }

        private void OnCollectionReset()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
