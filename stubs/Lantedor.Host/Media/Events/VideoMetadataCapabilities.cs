// Stand-in for the host media stack's Lantedor.Media.Events.VideoMetadataCapabilities: the same flags as the SDK's public enum of this name in Lantedor.Sdk.Media.Extension.
using System;

namespace Lantedor.Media.Events
{
    [Flags]
    public enum VideoMetadataCapabilities
    {
        None = 0,
        CurrentIpSource = 1,
        StartTime = 2,
        PacketLost = 4,
        EncodingType = 8,
        FrameRate = 16,
        KeyFrameInterval = 32,
        BitRate = 64,
        All = 0x0FFFFFFF
    }
}
