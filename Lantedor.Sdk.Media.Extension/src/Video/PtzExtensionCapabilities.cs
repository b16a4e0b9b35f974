using Lantedor.Media.Events;
using System;

namespace Lantedor.Sdk.Media.Extension.Video
{
    /// <summary>
    /// Defines the capabilities of a PTZ extension.
    /// </summary>
    [Flags]
    public enum PtzExtensionCapabilities
    {
        /// <summary>
        /// None capability.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.PtzExtensionCapabilities.None)]
        None = 0,

        /// <summary>
        /// All the available capabilities.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.PtzExtensionCapabilities.All)]
        All = 0x00FFFFFF,
    }
}
