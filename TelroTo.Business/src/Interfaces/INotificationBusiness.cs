/*
 * Declares one read of notifications, returned as an IEnumerable<Notification>.
 */
using System.Collections.Generic;
using TelroTo.Business.Model.Notifications;
// ReSharper disable UnusedMemberInSuper.Global

namespace TelroTo.Business.Interfaces
{
    public interface INotificationBusiness
    {
        IEnumerable<Notification> GetNotificationsOrDefault();
    }
}
