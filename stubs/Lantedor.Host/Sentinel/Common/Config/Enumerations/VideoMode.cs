// Stand-in for the host platform's Lantedor.Sentinel.Common.Config.Enumerations.VideoMode (not in this tree).
using System;

namespace Lantedor.Sentinel.Common.Config.Enumerations
{
    public enum VideoMode
    {
        Live,
        Playback,
    }
}
