// Stand-in for the host media stack's Lantedor.Media.Events.StatisticsCapabilities (one family of a player's capabilities; members named like the extension capabilities they come from).
using System;

namespace Lantedor.Media.Events
{
    [Flags]
    public enum StatisticsCapabilities
    {
        None = 0,
        FrameRate = 1,
        BitRate = 2,
        KeyFrameInterval = 4,
        PacketLost = 8,
        StartTime = 16,
        EncodingType = 32,
        CurrentIpSource = 64,
        All = int.MaxValue
    }
}
