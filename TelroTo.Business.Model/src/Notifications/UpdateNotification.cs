/*
 * Gus notification preset to the Update type, adding a version and an update type.
 */
using System;
using TelroTo.Business.Model.Updates;

namespace TelroTo.Business.Model.Notifications
{
	public class UpdateNotification : GusNotification
	{
		public UpdateNotification() : base(NotificationType.Update)
		{
		}

		public Version Version { get; set; }

		public UpdateType UpdateType { get; set; }
	}
}
