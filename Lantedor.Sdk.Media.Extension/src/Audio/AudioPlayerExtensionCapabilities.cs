using System;
using Lantedor.Media.Audio;

namespace Lantedor.Sdk.Media.Extension.Audio
{
    /// <summary>
    /// Audio player capabilities.
    /// </summary>
    /// <remarks>Used in an extension to report to a client what it can do and to the backend server what features are
    /// supported. If you want to take into account the end user permissions, use the extension
    /// <see cref="AudioCapabilities"/>.</remarks>
    [Flags]
    public enum AudioPlayerExtensionCapabilities
    {
        /// <summary>
        /// Nothing is supported by default.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Audio.AudioPlayerExtensionCapabilities.None)]
        None = 0,

        /// <summary>
        /// All properties supported
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Audio.AudioPlayerExtensionCapabilities.All)]
        All = 16777215
    }
}
