// Stand-in for the host media stack's Lantedor.Media.Events.PtzExtensionCapabilities: the same flags as the SDK's public enum of this name in Lantedor.Sdk.Media.Extension.
using System;

namespace Lantedor.Media.Events
{
    [Flags]
    public enum PtzExtensionCapabilities
    {
        None = 0,
        All = 0x00FFFFFF
    }
}
