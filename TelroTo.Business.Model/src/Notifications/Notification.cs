/*
 * Base notification record whose Type can only be set at construction: the public constructor sets
 * None, while derived types pass their own value through the protected constructor.
 */
using System;

namespace TelroTo.Business.Model.Notifications
{
	public class Notification
	{
		public Notification()
		{
			Type = NotificationType.None;
		}

		protected Notification(NotificationType type)
		{
			Type = type;
		}

		public string Title { get; set; }

		public NotificationType Type { get; private set; }

		public string Description { get; set; }

		public NotificationSeverity Severity { get; set; }

		public DateTime Timestamp { get; set; }

		public string SourceName { get; set; }

		public NotificationSourceType SourceType { get; set; }
	}
}
