// Stand-in for the host platform's configuration enumerations: what an intrusion area supports (flags; the host's
// single members are not in this tree).
using System;

namespace Lantedor.Synergis.Common.Config.Enumerations
{
    [Flags]
    public enum IntrusionAreaCapabilities
    {
        None = 0,
        All = ~0,
    }
}
