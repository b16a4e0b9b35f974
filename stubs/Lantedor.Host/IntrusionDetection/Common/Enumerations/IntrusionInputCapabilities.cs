// Stand-in for the host platform's intrusion-detection enumerations: what an intrusion input supports (flags; the
// host's members are not in this tree).
using System;

namespace Lantedor.IntrusionDetection.Common.Enumerations
{
    [Flags]
    public enum IntrusionInputCapabilities : uint
    {
        None = 0,
    }
}
