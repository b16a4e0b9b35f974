using System.Runtime.Serialization;

namespace TelroTo.Business.Model.SignalR.Web
{
    /// <summary>
    /// Importance level that a notification generates.
    /// </summary>
    [DataContract]
    public enum NotificationSeverity
    {
        /// <summary>
        /// Implicit values 0 to 3 match the SignalR NotificationSeverity numbers, so keep the order
        /// unchanged.
        /// </summary>
        [EnumMember]
        None,

        [EnumMember]
        Information,

        [EnumMember]
        Warning,

        [EnumMember]
        Error,
        High,
        Low,
        Medium
    }
}
