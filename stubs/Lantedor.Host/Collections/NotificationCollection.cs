// Stand-in for the host platform's base of observable collections (raises collection and property change notifications, refuses changes made from a change handler).
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Lantedor.Collections
{
    public abstract class NotificationCollection : INotifyCollectionChanged, INotifyPropertyChanged
    {
        private int m_notifying;

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Throws when the collection is changed from one of its own change handlers.</summary>
        protected void CheckReentrancy()
        {
            if (m_notifying > 0 && CollectionChanged != null && CollectionChanged.GetInvocationList().Length > 1)
                throw new InvalidOperationException("The collection cannot be changed during a CollectionChanged event.");
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnCollectionChanged(NotifyCollectionChangedAction action, object item, int index)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(action, item, index));
        }

        protected void OnCollectionChanged(NotifyCollectionChangedAction action, object item, int index, int oldIndex)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(action, item, index, oldIndex));
        }

        protected void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            m_notifying++;
            try
            {
                CollectionChanged?.Invoke(this, e);
            }
            finally
            {
                m_notifying--;
            }
        }
    }
}
