using System.Runtime.Serialization;

namespace TelroTo.Business.Model.SignalR.Web
{
    /// <summary>
    /// The final result of the update operation.
    /// </summary>
    [DataContract]
    public enum UpdateResult
    {
        /// <summary>
        /// None is the zero default, meaning no result yet. The implicit order must match
        /// Updates.UpdateResult so values convert directly between the two enums.
        /// </summary>
        [EnumMember]
        None,

        /// <summary>
        /// The update operation has completed successfully.
        /// </summary>
        [EnumMember]
        Success,

        /// <summary>
        /// The update operation has completed with minor (non-blocking) errors.
        /// Example: uninstall of most recent version encountered an error, but the installation stll completed successfully.
        /// </summary>
        [EnumMember]
        Warning,

        /// <summary>
        /// The update operation has terminated with major (blocking) error. Example: Update did not complete.
        /// </summary>
        [EnumMember]
        Failure,
        RebootRequired
    }
}
