/*
 * Notification subtype adding a GusId string; the caller chooses its type.
 */
namespace TelroTo.Business.Model.Notifications
{
	public class GusNotification : Notification
	{
		public GusNotification(NotificationType notificationType) : base(notificationType)
		{
		}

		public string GusId { get; set; }
	}
}
