using System.Runtime.Serialization;

namespace TelroTo.Business.Model.SignalR.Web
{
    /// <summary>
    /// Describes what state the service is in.
    /// </summary>
    [DataContract]
    public enum UpdateServiceState
    {
        /// <summary>
        /// Values are explicit and equal to the Legacy UpdateServiceState values, so states pass
        /// between layers by number. Unknown is the default for an unset state.
        /// </summary>
        [EnumMember]
        Unknown = 0,

        /// <summary>
        /// Service is idle.
        /// </summary>
        [EnumMember]
        Idle = 1,

        /// <summary>
        /// Service is installing updates.
        /// </summary>
        [EnumMember]
        Installing = 2,

        /// <summary>
        /// Service is downloading updates.
        /// </summary>
        [EnumMember]
        Downloading = 3,

        /// <summary>
        /// Service is processing requests.
        /// </summary>
        [EnumMember]
        Processing = 4,

        /// <summary>
        /// Services is locked from a database trouble.
        /// </summary>
        [EnumMember]
        Locked = 5,
    }
}
