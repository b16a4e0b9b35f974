// Stand-in for the host media stack's Lantedor.Media.Events.VideoPlaybackCapabilities: the same flags as the SDK's public enum of this name in Lantedor.Sdk.Media.Extension.
using System;

namespace Lantedor.Media.Events
{
    [Flags]
    public enum VideoPlaybackCapabilities
    {
        None = 0,
        ShowNextFrame = 1,
        ShowPreviousFrame = 2,
        LoopPlayback = 4,
        PlaySpeed = 8,
        KeyFrameOnly = 16,
        Pause = 32,
        RewindFromCurrentPosition = 64,
        RewindFromGivenPosition = 128,
        Seek = 256,
        SwitchToLive = 512,
        Stop = 1024,
        Play = 2048,
        Timeline = 4096,
        Buffering = 8192,
        SkipHoles = 16384,
        MediaAvailable = 32768,
        SmoothReversePlayback = 65536,
        All = int.MaxValue
    }
}
