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
        Locally = 0x1,

        /// <summary>
        /// Remotely.
        /// </summary>
        Remotely = 0x2,

        /// <summary>
        /// All.
        /// </summary>
        All = 0xFFF
    }
}
