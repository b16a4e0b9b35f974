using System;

namespace Lantedor.Sdk.Media.Extension.Common
{
    /// <summary>
    /// Hosting capabilities.
    /// </summary>
    [Flags]
    [System.Runtime.Serialization.DataContract]
    public enum HostingCapabilities
    {
        /// <summary>
        /// Locally.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Locally = 0x1,

        /// <summary>
        /// Remotely.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Remotely = 0x2,

        /// <summary>
        /// All.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        All = 0xFFF
    }
}
