// Stand-in for the host platform's output state enumeration.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum OutputState
    {
        Off = 0,
        On = 1,
        None,
        Unknown,
        Unlocked,
        Locked,
    }
}
