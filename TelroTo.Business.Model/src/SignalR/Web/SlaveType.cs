using System.Runtime.Serialization;

namespace TelroTo.Business.Model.SignalR.Web
{
    /// <summary>
    /// The type as stated in the license or if the Updater Service is installed without a valid license as killswitch.lic.
    /// </summary>
    [DataContract]
    public enum SlaveType
    {
        /// <summary>
        /// None is the zero default and covers a slave whose license type is not known. Values are
        /// implicit, so append new types at the end.
        /// </summary>
        [EnumMember]
        None,

        /// <summary>
        /// License type client.
        /// </summary>
        [EnumMember]
        Workstation,

        /// <summary>
        /// License type server.
        /// </summary>
        [EnumMember]
        Server,
        Miscellaneous
    }
}
