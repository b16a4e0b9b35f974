using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Notifications;
using NotificationMessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using Images = Lantedor.Sentinel.Common.Enumerations.Images;

namespace Lantedor.Synergis.Windows.Data.Notifications
{
    /// <summary>
    /// Class used to manage notifications and that provide visual feedback to the users in the Notifications Panel.
    /// </summary>
    public class NotificationObserver : INotificationObserver
    {
        #region nested types

        /// <summary>
        /// Represent a notification (<see cref="INotification"/>) for the view.
        /// </summary>
        public class NotificationViewAdapter
        {
            private readonly INotification m_objNotification;

            /// <summary>
            /// Notification Body
            /// </summary>
            public string Body { get; set; }

            /// <summary>
            /// Notification Timestamp
            /// </summary>
            public DateTime EventTimestamp { get; set; }

            /// <summary>
            /// Notification Icon
            /// </summary>
            public ImageSource Icon { get; set; }

            /// <summary>
            /// Notification
            /// </summary>
            public INotification Notification => m_objNotification;

            /// <summary>
            /// Notification Instance Count
            /// </summary>
            public int Occurrences { get; set; }

            /// <summary>
            /// Notification Source GUID
            /// </summary>
            public Guid Source { get; set; }

            /// <summary>
            /// Constructor for Notification Class.
            /// </summary>
            /// <param name="notification"><see cref="INotification"/> to convert to a view adapter.</param>
            public NotificationViewAdapter(INotification notification)
            {
                // Each adapter starts at one occurrence. The timestamp is shown in local time.
                m_objNotification = notification;
                Body = m_objNotification.Body;
                var timeStamp = m_objNotification.EventTimestamp;
                EventTimestamp = timeStamp.ToLocalTime();
                Source = m_objNotification.Source;
                Occurrences = 1;
                // Only four icon types are mapped. Any other MessageBoxIcon value, such as None,
                // leaves Icon null.
                switch (m_objNotification.MessageType)
                {
                    case NotificationMessageBoxIcon.Hand:
                        Icon = ImageProvider.GetImageSource(Images.LargeImage.Error);
                        break;
                    case NotificationMessageBoxIcon.Exclamation:
                        Icon = ImageProvider.GetImageSource(Images.LargeImage.Alert);
                        break;
                    case NotificationMessageBoxIcon.Question:
                        Icon = ImageProvider.GetImageSource(Images.LargeImage.Info);
                        break;
                    case NotificationMessageBoxIcon.Asterisk:
                        Icon = ImageProvider.GetImageSource(Images.LargeImage.SmartMessage);
                        break;
                }
            }

            /// <summary>
            /// Increment instance count.
            /// </summary>
            public void IncrementInstances()
            {
                Occurrences++;
            }

            /// <summary>
            /// Update timestamp.
            /// </summary>
            /// <param name="eventTimeStamp">New timestamp.</param>
            public void UpdateTimestamp(DateTime eventTimeStamp)
            {
                // ToLocalTime is applied here as well, so callers pass the raw timestamp.
                EventTimestamp = eventTimeStamp.ToLocalTime();
            }
        }

        #endregion

        /// <summary>
        /// Single shared instance. It must be initialized on the UI thread before new notifications
        /// are shown.
        /// </summary>
        private static readonly NotificationObserver s_oInstance = new NotificationObserver();

        /// <summary>
        /// The notification observer singleton.
        /// </summary>
        public static NotificationObserver Instance => s_oInstance;

        /// <summary>
        /// Action triggered when a notification is added.
        /// </summary>
        public Action NotificationsWaiting;

        #region fields

        #region private

        private readonly ObservableCollection<NotificationViewAdapter> m_notifications = new ObservableCollection<NotificationViewAdapter>();

        private Dispatcher m_currentDispatcher;
        #endregion

        #endregion

        #region properties

        #region public

        /// <summary>
        /// Number of notifications.
        /// </summary>
        public int MessageCount
        {
            get
            {
                if (m_notifications != null)
                {
                    return m_notifications.Count;
                }

                return 0;
            }
        }

        /// <summary>
        /// Collection of notifications.
        /// </summary>
        public ObservableCollection<NotificationViewAdapter> Notifications => m_notifications;

        #endregion

        #region protected

        /// <summary>
        /// Gets or sets the proxy object connected to the data source.
        /// </summary>
        protected IDatastoreProxy Proxy { get; set; }

        #endregion

        #endregion

        #region constructors

        /// <summary>
        /// NotificationObserver Constructor
        /// Constructor private because we use the singleton pattern
        /// </summary>
        private NotificationObserver()
        {
        }

        #endregion

        #region methods

        #region public

        /// <summary>
        /// Adds a notification to the collection.
        /// </summary>
        /// <param name="objNewNotification">The new notification.</param>
        public void AddNotification(INotification objNewNotification)
        {
            // Duplicates are matched by body only, not by type. A repeat bumps the count and
            // timestamp of the first match instead of adding a new row.
            // The lookup and the add both run on the UI dispatcher thread that owns the collection.
            if (m_currentDispatcher != null && !m_currentDispatcher.CheckAccess())
            {
                m_currentDispatcher.BeginInvoke(new Action(() => AddNotification(objNewNotification)));
                return;
            }

            bool isKnownNotification = false;

            // We update existing notification
            foreach (var notification in m_notifications)
            {
                var adapter = notification;
                var notificationRef = adapter.Notification;
                if (notificationRef.Body.Equals(objNewNotification.Body))
                {
                    adapter.IncrementInstances();
                    // The value is already local before UpdateTimestamp converts it again.
                    // ToLocalTime on a Local-kind DateTime returns it unchanged.
                    adapter.UpdateTimestamp(objNewNotification.EventTimestamp.ToLocalTime());
                    isKnownNotification = true;
                    break;
                }
            }

            // If the notification is not known, we create one
            if (!isKnownNotification && m_currentDispatcher != null)
            {
                // Should always pass since we came from a system message/event
                // CheckAccess will tell you if you are on the current dispatcher thread.
                var newView = new NotificationViewAdapter(objNewNotification);

                Action addAction = () => { m_notifications.Add(newView); };

                if (m_currentDispatcher.CheckAccess())
                {
                    addAction();
                }
                else
                {
                    // The add is queued asynchronously, so Notifications may not contain the item
                    // yet when NotificationsWaiting fires.
                    m_currentDispatcher.BeginInvoke(addAction);
                }
            }

            NotificationsWaiting?.Invoke();
        }

        /// <summary>
        /// Initialize the singleton.
        /// </summary>
        /// <param name="proxy">Proxy to the Directory.</param>
        public void Initialize(IDatastoreProxy proxy)
        {
            if (proxy == null)
            {
                // The proxy is mandatory even though only the first one supplied is kept.
                throw new ArgumentNullException();
            }

            // To avoid confusion if the client ever totally signs out from the Directory and then logs back
            //  on as a totally different user.
            if (Proxy == null)
            {
                Proxy = proxy;
            }

            // The dispatcher of the calling thread becomes the UI dispatcher for every later
            // collection change. Call Initialize on the thread that owns the bound view.
            m_currentDispatcher = Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// Remove all notifications from the UI
        /// </summary>
        public void RemoveAllNotifications()
        {
            if (m_currentDispatcher != null)
            {
                Action clearAction = () => { m_notifications.Clear(); };

                if (m_currentDispatcher.CheckAccess())
                {
                    clearAction();
                }
                else
                {
                    // The clear runs synchronously, so the collection is already empty when
                    // NotificationsWaiting is raised.
                    m_currentDispatcher.Invoke(clearAction);
                }
            }

            NotificationsWaiting?.Invoke();
        }

        /// <summary>
        /// Remove a notification from the collection.
        /// </summary>
        /// <param name="objRemoveNotifications">Readonly, do not modify this list! The notification to remove.</param>
        public void RemoveNotification(IList<INotification> objRemoveNotifications)
        {
            // An empty list returns without raising NotificationsWaiting.
            if (objRemoveNotifications.Count == 0)
            {
                return;
            }

            foreach (var removeNotification in objRemoveNotifications)
            {
                NotificationViewAdapter objNotificationViewAdapter = null;
                var objRemoveNotificationTemp = removeNotification;
                foreach (var notification in m_notifications)
                {
                    // Matching uses Equals on the wrapped notification, not body comparison. Only
                    // the first matching adapter is removed for each entry.
                    if (objRemoveNotificationTemp.Equals(notification.Notification))
                    {
                        objNotificationViewAdapter = notification;
                        break;
                    }
                }

                if (objNotificationViewAdapter != null && m_currentDispatcher != null)
                {
                    Action removeAction = () => { m_notifications.Remove(objNotificationViewAdapter); };

                    if (m_currentDispatcher.CheckAccess())
                    {
                        removeAction();
                    }
                    else
                    {
                        m_currentDispatcher.Invoke(removeAction);
                    }
                }
            }

            NotificationsWaiting?.Invoke();
        }

        #endregion

        #endregion
    }
}
