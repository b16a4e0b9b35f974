/*
 * Pages of BrowserItem values are loaded through the virtualizing base class, and every item added
 * to the cache is also indexed by its Guid so TryGetValue can find it. Background work that the
 * base enqueues is wrapped so it completes an AsyncResult, then queued to a single message thread
 * that runs it through OnProcessMessage. That thread may be created unstarted, in which case
 * SignalReadyToWork starts it. Dispose clears and starts a never-started thread before disposing
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Lantedor.Windows.Data.VirtualizingCollection;
using Lantedor.Threading;

namespace Lantedor.Platform.Windows.Controls
{
    internal sealed class AsyncVirtualizingCollection : AsyncVirtualizingCollection<BrowserItem>, IDisposable
    {
        private readonly Dictionary<Guid, BrowserItem> m_items = new Dictionary<Guid, BrowserItem>();
        private readonly TQueueMsgThread m_queueMsgThread;
        private bool m_queueMsgThreadStarted;


        public AsyncVirtualizingCollection(IItemsProvider<BrowserItem> provider, int pageSize, bool startQueueMsgThread = true)
            : base(provider, pageSize)
        {
            m_queueMsgThread = new TQueueMsgThread("AsyncVirtualizingCollection", ThreadPriority.Normal, OnProcessMessage, null, null, null, null, 1, 500, true, startQueueMsgThread);
            m_queueMsgThreadStarted = startQueueMsgThread;
        }
        protected override BrowserItem GetEmptyValue()
        {
            return BrowserItem.Empty;
        }
        
        internal void PrefetchPage(int pageIndex)
        {
            // Adding a null entry before the fetch marks the page as taken, so a repeated call for
            // the same index does nothing. Fetch, populate and the LoadPageCompleted hand-off all
            // run on the calling thread.
            if (!m_pages.ContainsKey(pageIndex))
            {
                m_pages.Add(pageIndex, null);
                IList<BrowserItem> fetchedPage = FetchPage(pageIndex);
                PopulatePage(pageIndex, fetchedPage);
                SynchronizationContext.Send(LoadPageCompleted, new object[] { pageIndex, fetchedPage });
            }
        }

        public bool TryGetValue(Guid id, out BrowserItem item)
        {
            return m_items.TryGetValue(id, out item);
        }

        public override void Clear()
        {
            base.Clear();
            m_items.Clear();
        }


        internal IAsyncResult QueueFunc(Action method, AsyncCallback callback, object state)
        {
            return Enqueue(method, callback, state);
        }
        protected override IAsyncResult Enqueue(Action method, AsyncCallback callback, object state)
        {
            // The caller's result completes only after the queued action has run: with a null
            // error on success, or with the caught exception.
            var ar = new AsyncResult(callback, state);
            Action workAction = () =>
            {
                Exception error = null;
                try
                {
                    method();
                }
                catch (Exception ex)
                {
                    // The failure is handed to the result, so its waiters resume and the worker
                    // thread goes on with the next queued work.
                    error = ex;
                }

                ar.Complete(error);
            };

            m_queueMsgThread.QueueMessage(workAction);

            return ar;
        }

        protected override void OnUndesiredEnumerationDetected()
        {
            // Drops every queued action that the message thread has not yet picked up.
            m_queueMsgThread.ClearQueue();
        }

        public void SignalReadyToWork( )
        {
            m_queueMsgThread.StartThread();
            m_queueMsgThreadStarted = true;
        }
        /// <summary>
        /// Called when [items added to cache].
        /// </summary>
        /// <param name="items">The items.</param>
        protected override void OnItemsAddedToCache(IList<BrowserItem> items)
        {
            base.OnItemsAddedToCache(items);

            // A Guid that is already present is replaced by the newer item, so duplicates within
            // one batch leave the last one.
            foreach (var item in items)
            {
                if (m_items.ContainsKey(item.Guid))
                {
                    m_items[item.Guid] = item;
                }
                else
                {
                    m_items.Add(item.Guid, item);
                }
            }
        }

        
        private void OnProcessMessage(Queue workItems, object state)
        {
            // Each message is the Action built by Enqueue, and each one catches its own
            // exceptions, so one failure does not stop the rest of the batch.
            foreach (Action work in workItems)
            {
                work();
            }
        }

        public void Dispose()
        {
            // If the thread never started, pending work is discarded rather than run, and the
            // thread is started before Dispose(500).
            if (!m_queueMsgThreadStarted)
            {
                m_queueMsgThread.ClearQueue();
                m_queueMsgThread.StartThread();
            }
            m_queueMsgThread.Dispose(500);
        }
    }
}
