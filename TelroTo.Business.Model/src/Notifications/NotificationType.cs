/*
 * Notification kinds Update, Configuration and PendingMachine follow None, the zero default.
 */
namespace TelroTo.Business.Model.Notifications
{
    public enum NotificationType
    {
        None,
        Update,
        Configuration,
        PendingMachine
    }
}
