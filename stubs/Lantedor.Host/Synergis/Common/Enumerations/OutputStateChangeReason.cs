// Stand-in for the host platform's reasons an output changed state.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum OutputStateChangeReason
    {
        Unknown = 0,
        Manual,
        Schedule,
        Event,
    }
}
