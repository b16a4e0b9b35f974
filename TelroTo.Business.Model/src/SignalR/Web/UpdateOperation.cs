using System.Runtime.Serialization;
using TelroTo.Business.Model.Updates;

namespace TelroTo.Business.Model.SignalR.Web
{
    /// <summary>
    /// Mirrors Updates.UpdateOperation member for member with the same implicit values, so both
    /// must keep the same order for casts or mapping between them to stay correct.
    /// </summary>
    [DataContract]
    public enum UpdateOperation
    {
        /// <summary>
        /// The update operation has not started yet.
        /// </summary>
        [EnumMember]
        None,

        /// <summary>
        /// The update operation is downloading.
        /// </summary>
        [EnumMember]
        Download,

        /// <summary>
        /// The update operation is extracting.
        /// </summary>
        [EnumMember]
        Extract,

        /// <summary>
        /// The update operation is installing.
        /// </summary>
        [EnumMember]
        Install,
        Installation
    }
}
