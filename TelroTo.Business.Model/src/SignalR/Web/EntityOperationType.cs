using System.Runtime.Serialization;

namespace TelroTo.Business.Model.SignalR.Web
{
    /// <summary>
    /// Specifies the operation that has been done on a entity.
    /// </summary>
    [DataContract]
    public enum EntityOperationType
    {
        /// <summary>
        /// Implicit values start at zero; append new operations at the end to keep existing numbers
        /// stable.
        /// </summary>
        [EnumMember]
        None,

        [EnumMember]
        Added,

        [EnumMember]
        Updated,

        [EnumMember]
        Removed
    }
}
