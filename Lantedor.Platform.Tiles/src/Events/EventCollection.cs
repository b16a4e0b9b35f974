/*
 * Holds an ordered list of DataRow events and raises notifications through the
 * NotificationCollection base: property changes for Count and Item[], collection-changed events,
 * and its own Modified event, which each mutating method raises last after calling CheckReentrancy
 * before touching the list. BeginEdit suppresses Modified until EndEdit raises it once for the
 * batch; CancelEdit ends the batch without raising it and without undoing its changes.
 */
using Lantedor.Collections;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;

namespace Lantedor.Synergis.Tiles.Events
{
    public class EventCollection : NotificationCollection, IEventCollection
    {
        #region Fields

        /// <summary>
        /// Order matters, because the indexes reported in collection-changed events are positions
        /// in this list.
        /// </summary>
        private readonly List<DataRow> m_events = new List<DataRow>();
        private bool m_editMode;

        #endregion Fields

        #region Properties

        public DataRow this[int index] => m_events[index];

        public int Count => m_events.Count;

        #endregion Properties

        #region Events

        public event EventHandler Modified;

        #endregion Events

        #region Methods

        public void Add(DataRow @event)
        {
            CheckReentrancy();
            m_events.Add(@event);
            OnPropertyChanged("Count");
            OnPropertyChanged("Item[]");
            // The new row is last, so its index is Count - 1; adding to a list of 3 rows reports
            // index 3.
            OnCollectionChanged(NotifyCollectionChangedAction.Add, @event, m_events.Count - 1);
            OnModified();
        }

        public void AddRange(IEnumerable<DataRow> events)
        {
            if (events == null)
            {
                throw new ArgumentNullException();
            }
            // An empty sequence returns before any notification, so nothing fires and Modified is
            // not raised.
            if (!events.Any())
            {
                return;
            }

            // Watch out for reentrancy!
            CheckReentrancy();

            // Position of the first appended row, taken before adding; with 5 existing rows and 2
            // added, the event reports starting index 5.
            int index = m_events.Count;
            foreach (DataRow dataRow in events)
            {
                m_events.Add(dataRow);
            }
            OnPropertyChanged("Count");
            OnPropertyChanged("Item[]");
            // An InvalidOperationException from a collection-changed handler is swallowed here.
            // The rows stay added, and Modified is still raised.
            try
            {
                // The rows are enumerated again to build the changed-items list, so the sequence
                // must yield the same rows as in the loop above.
                var scea = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new List<DataRow>(events), index);
                OnCollectionChanged(scea);
            }
            catch (InvalidOperationException)
            {
            }
            OnModified();
        }


        public void BeginEdit()
        {
            m_editMode = true;
        }

        public void Clear()
        {
            CheckReentrancy();
            m_events.Clear();
            OnPropertyChanged("Count");
            OnPropertyChanged("Item[]");
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            OnModified();
        }

        public bool Contains(DataRow @event)
        {
            return m_events.Contains(@event);
        }

        public void CancelEdit()
        {
            m_editMode = false;
        }

        public void EndEdit()
        {
            m_editMode = false;
            // Raises one Modified for everything done since BeginEdit, even when nothing changed.
            OnModified();
        }


        /// <inheritdoc />
        public IEnumerator<DataRow> GetEnumerator()
        {
            return m_events.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Remove(DataRow @event)
        {
            CheckReentrancy();
            // The index is taken before removal because the Remove notification must report where
            // the row was.
            int index = m_events.IndexOf(@event);
            if (index >= 0)
            {
                m_events.Remove(@event);
                OnCollectionChanged(NotifyCollectionChangedAction.Remove, @event, index);
                OnPropertyChanged("Count");
                OnPropertyChanged("Item[]");
                OnModified();
            }
        }

        public void RemoveRange(IEnumerable<DataRow> events)
        {
            if (events == null)
            {
                throw new ArgumentNullException();
            }
            if (!events.Any())
            {
                return;
            }

            // Watch out for reentrancy!
            CheckReentrancy();

            foreach (DataRow dataRow in events)
            {
                // List.Remove drops only the first match of each row and skips rows that are not
                // present.
                m_events.Remove(dataRow);
            }
            // As in AddRange, Count, Item[] and Modified are still raised here even if a handler
            // throws InvalidOperationException.
            try
            {
                // No index is given, so listeners get the removed items without positions; rows
                // that were not in the list still appear among them.
                var scea = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new List<DataRow>(events));
                OnCollectionChanged(scea);
            }
            catch (InvalidOperationException)
            {
            }
            OnPropertyChanged("Count");
            OnPropertyChanged("Item[]");
            OnModified();
        }

        public int IndexOf(DataRow @event)
        {
            return m_events.IndexOf(@event);
        }


        /// <summary>
        ///     Raises the Modified event.
        /// </summary>
        protected void OnModified()
        {
            // In edit mode the notification is dropped, not queued; EndEdit raises a single one
            // instead.
            if (!m_editMode)
            {
                if (Modified != null)
                {
                    Modified(this, EventArgs.Empty);
                }
            }
        }

        #endregion Methods
    }
}
