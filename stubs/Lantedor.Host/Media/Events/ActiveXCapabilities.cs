// Stand-in for the host media stack's Lantedor.Media.Events.ActiveXCapabilities: the same flags as the SDK's public enum of this name in Lantedor.Sdk.Media.Extension.
using System;

namespace Lantedor.Media.Events
{
    [Flags]
    public enum ActiveXCapabilities
    {
        None = 0,
        SupportsOverlays = 1,
        RequiresTitleBar = 2,
        RequiresNonOverlayTimeline = 4,
        All = 0x0FFFFFFF
    }
}
