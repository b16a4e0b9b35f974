/*
 * Notification sources LorleTro and Machine follow None, the zero default value.
 */
namespace TelroTo.Business.Model.Notifications
{
    public enum NotificationSourceType
    {
        None,
        LorleTro,
        Machine
    }
}
