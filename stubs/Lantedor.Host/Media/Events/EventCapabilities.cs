// Stand-in for the host media stack's Lantedor.Media.Events.EventCapabilities (one family of a player's capabilities; members named like the extension capabilities they come from).
using System;

namespace Lantedor.Media.Events
{
    [Flags]
    public enum EventCapabilities
    {
        None = 0,
        FrameRender = 1,
        FrameDecode = 2,
        VideoStart = 4,
        VideoStop = 8,
        All = int.MaxValue
    }
}
