// Stand-in for the host media stack's Lantedor.Media.Events.ExporterCapabilities (one family of a player's capabilities; members named like the extension capabilities they come from).
using System;

namespace Lantedor.Media.Events
{
    [Flags]
    public enum ExporterCapabilities
    {
        None = 0,
        BitRate = 1,
        Progress = 2,
        FrameRate = 4,
        Watermarking = 8,
        ExportingNewFileEvent = 16,
        All = int.MaxValue
    }
}
