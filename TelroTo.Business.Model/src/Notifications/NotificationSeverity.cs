/*
 * Severities are numbered by declaration order: Critical is 3, High 4, Low 5 and Medium 6.
 */
namespace TelroTo.Business.Model.Notifications
{
    public enum NotificationSeverity
    {
        None,
        Optional,
        Recommended,
        Critical,
        High,
        Low,
        Medium
    }
}
