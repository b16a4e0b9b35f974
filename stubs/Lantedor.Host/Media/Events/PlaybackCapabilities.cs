// Stand-in for the host media stack's Lantedor.Media.Events.PlaybackCapabilities (one family of a player's capabilities; members named like the extension capabilities they come from).
using System;

namespace Lantedor.Media.Events
{
    [Flags]
    public enum PlaybackCapabilities
    {
        None = 0,
        Play = 1,
        Pause = 2,
        Stop = 4,
        Seek = 8,
        PlaySpeed = 16,
        ShowNextFrame = 32,
        ShowPreviousFrame = 64,
        SwitchToLive = 128,
        Timeline = 256,
        Buffering = 512,
        KeyFrameOnly = 1024,
        RewindFromCurrentPosition = 2048,
        RewindFromGivenPosition = 4096,
        SkipHoles = 8192,
        MediaAvailable = 16384,
        SmoothReversePlayback = 32768,
        LoopPlayback = 65536,
        FrameStepTime = 131072,
        All = int.MaxValue
    }
}
