// Stand-in for the host media stack's Lantedor.Media.Events.FeatureCapabilities (one family of a player's capabilities; members named like the extension capabilities they come from).
using System;

namespace Lantedor.Media.Events
{
    [Flags]
    public enum FeatureCapabilities
    {
        None = 0,
        Snapshot = 1,
        DigitalZoom = 2,
        ViewSize = 4,
        VideoDimensions = 8,
        All = int.MaxValue
    }
}
