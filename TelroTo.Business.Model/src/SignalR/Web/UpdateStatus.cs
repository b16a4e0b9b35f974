using System.Runtime.Serialization;

namespace TelroTo.Business.Model.SignalR.Web
{
    /// <summary>
    /// The state of activation of an update operation.
    /// </summary>
    [DataContract]
    public enum UpdateStatus
    {
        /// <summary>
        /// None is the zero default. The implicit order runs Wait, Doing, Done and must match
        /// Updates.UpdateStatus for conversions.
        /// </summary>
        [EnumMember]
        None,

        /// <summary>
        /// The update operation is not started.
        /// </summary>
        [EnumMember]
        Wait,

        /// <summary>
        /// The update operation started and completion has not being reached yet.
        /// </summary>
        [EnumMember]
        Doing,

        /// <summary>
        /// The operation has been completed and concluded.
        /// </summary>
        [EnumMember]
        Done,
        Completed,
        InProgress,
        Preparing
    }
}
