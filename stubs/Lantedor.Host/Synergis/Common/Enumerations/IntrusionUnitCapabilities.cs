// Stand-in for the host platform's enumerations: what an intrusion unit supports (flags; the host's members are not
// in this tree).
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    [Flags]
    public enum IntrusionUnitCapabilities
    {
        None = 0,
    }
}
