// Stand-in for the host media stack's Lantedor.Media.Audio.AudioPlayerExtensionCapabilities: the same flags as the SDK's public enum of this name in Lantedor.Sdk.Media.Extension.
using System;

namespace Lantedor.Media.Audio
{
    [Flags]
    public enum AudioPlayerExtensionCapabilities
    {
        None = 0,
        All = 16777215
    }
}
