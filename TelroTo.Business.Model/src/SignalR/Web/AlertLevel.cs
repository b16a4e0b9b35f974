/*
 * Alert priorities for data contract serialization, numbered implicitly from 0.
 */
using System.Runtime.Serialization;

namespace TelroTo.Business.Model.SignalR.Web
{
    /// <summary>
    /// Priority level associated with alerts.
    /// </summary>
    [DataContract]
    public enum AlertLevel
    {
        [EnumMember]
        None,

        [EnumMember]
        Error,

        [EnumMember]
        Warning,

        [EnumMember]
        Success,
        /// <summary>
        /// Critical takes implicit value 4 and has no EnumMember attribute.
        /// </summary>
        Critical
    }
}
