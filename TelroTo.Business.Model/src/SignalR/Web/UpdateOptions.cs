using System;
using System.Runtime.Serialization;

namespace TelroTo.Business.Model.SignalR.Web
{
    /// <summary>
    /// Describes what kind of operations are possible with specified update package.
    /// </summary>
    [Flags]
    [DataContract]
    public enum UpdateOptions
    {
        /// <summary>
        /// Flag values must stay distinct powers of two and equal to the Updates and Legacy
        /// UpdateOptions values, so combined masks convert unchanged.
        /// </summary>
        [EnumMember]
        None = 0,

        [EnumMember]
        View = 1,

        [EnumMember]
        Download = 2,

        [EnumMember]
        Install = 4
    }
}
