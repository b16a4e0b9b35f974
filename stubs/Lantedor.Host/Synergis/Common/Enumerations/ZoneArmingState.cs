// Stand-in for the host platform's zone arming state enumeration.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum ZoneArmingState
    {
        Unknown = 0,
        Armed,
        Disarmed,
        NotSupported,
        AllSecured,
        Normal,
        Mixed,
    }
}
