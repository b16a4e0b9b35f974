// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Notifications.INotificationObserver (the list of notifications shown to the user).
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Synergis.Common.Interfaces.Notifications
{
    public interface INotificationObserver
    {
        int MessageCount { get; }

        void AddNotification(INotification notification);

        void Initialize(IDatastoreProxy proxy);

        void RemoveAllNotifications();

        void RemoveNotification(IList<INotification> notifications);
    }
}
