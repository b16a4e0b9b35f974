// Stand-in for the host media stack's Lantedor.Media.Events.VideoFeedCapabilities: the same flags as the SDK's public enum of this name in Lantedor.Sdk.Media.Extension.
using System;

namespace Lantedor.Media.Events
{
    [Flags]
    public enum VideoFeedCapabilities
    {
        None = 0,
        FrameRender = 1,
        VideoStart = 2,
        VideoStop = 4,
        FrameDecode = 16,
        ViewSize = 32,
        Snapshot = 64,
        DigitalZoom = 128,
        VideoDimensions = 256,
        All = 0x0FFFFFFF
    }
}
