namespace TelroTo.Business.Model.SignalR
{
    /// <summary>
    /// Importance level that a notification generates.
    /// </summary>
    public enum NotificationSeverity
    {
        /// <summary>
        /// Values run in order of rising importance, so comparisons assume this ordering.
        /// </summary>
        None = 0,
        Information = 1,
        Warning = 2,
        Error = 3,
        High = 4,
        Low = 5,
        Medium = 6
    }
}
