using System;
using System.Windows.Forms;

using Lantedor.Serialization;
using Lantedor.Synergis.Common.Interfaces.Notifications;

namespace Lantedor.Synergis.Windows.Data.Notifications
{
    /// <summary>
    /// Represents a notification.
    /// </summary>
    public class Notification : INotification, IComparable<INotification>
    {
        #region parameters

        #region private fields

        private readonly string m_body;

        private readonly DateTime m_eventTimestamp;

        private readonly Guid m_guidSource;

        private readonly string m_header;

        private readonly MessageBoxIcon m_messageType;

        #endregion private fields

        #endregion parameters

        #region properties

        /// <summary>
        /// The details of the notification.
        /// </summary>
        public string Body => (m_body);

        /// <summary>
        /// The time of the notification.
        /// </summary>
        public DateTime EventTimestamp => m_eventTimestamp;

        /// <summary>
        /// The title of the notification.
        /// </summary>
        public string Header => (m_header);

        /// <summary>
        /// The severity of the notification.
        /// </summary>
        public MessageBoxIcon MessageType => m_messageType;

        /// <summary>
        /// The GUID of the notification.
        /// </summary>
        public Guid Source => (m_guidSource);

        #endregion public properties

        #region constructors

        /// <summary>
        /// Constructor for CNotifications.
        /// </summary>
        /// <param name="header">The notification header.</param>
        /// <param name="body">The notification body.</param>
        /// <param name="guidSource">The notification source.</param>
        /// <param name="messageType">The notification type.</param>
        public Notification(string header, string body, Guid guidSource, MessageBoxIcon messageType)
            : this(header, body, guidSource, DateTime.UtcNow, messageType)
        {
        }

        /// <summary>
        /// Constructor for CNotifications.
        /// </summary>
        /// <param name="header">The notification header.</param>
        /// <param name="body">The notification body.</param>
        /// <param name="messageType">The notification type.</param>
        public Notification(string header, string body, MessageBoxIcon messageType)
            : this(header, body, Guid.Empty, DateTime.UtcNow, messageType)
        {
        }

        /// <summary>
        /// Constructor for CNotifications.
        /// </summary>
        /// <param name="header">The notification header.</param>
        /// <param name="body">The notification body.</param>
        /// <param name="guidSource">The notification source.</param>
        /// <param name="eventTimestamp">The notification timestamp.</param>
        /// <param name="messageType">The notification type.</param>
        private Notification(string header, string body, Guid guidSource, DateTime eventTimestamp, MessageBoxIcon messageType)
        {
            // All fields are readonly, so a notification cannot change after construction.
            // Timestamps from the public constructors are always in UTC.
            m_header = header;
            m_body = body;
            m_guidSource = guidSource;
            m_eventTimestamp = eventTimestamp;
            m_messageType = messageType;
        }

        /// <summary>
        /// Compare this <see cref="Notification"/> to another.
        /// </summary>
        /// <param name="other">The <see cref="Notification"/> to compare this one to.</param>
        /// <returns>A 32-bit signed integer.</returns>
        public int CompareTo(INotification other)
        {
            //If the other object is null, this one is bigger.
            if (other == null)
            {
                // A null other sorts before this notification.
                return -1;
            }

            // If the other object is the same one, or has the same type and body, they are equivalent.
            if (Equals(this, other) || (MessageType == other.MessageType && Body == other.Body))
            {
                // Two notifications are equivalent when they have the same message type and body.
                // Header, source and timestamp are ignored, so repeated messages compare equal.
                return 0;
            }

            // If the other object is one that implements INotification, but is not similar to this one, order by message type, then by body.
            int typeComparison = ((int)MessageType).CompareTo((int)other.MessageType);
            return typeComparison != 0 ? typeComparison : string.CompareOrdinal(Body, other.Body);
        }

        #endregion constructors
    }
}
