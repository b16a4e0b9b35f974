// Stand-in for the host platform's Lantedor.Platform.Interfaces.LicensePlateManagement.Enumerations.LprReadProcessedFlags
// (the bits of a read's processed flag).
using System;

namespace Lantedor.Platform.Interfaces.LicensePlateManagement.Enumerations
{
    [Flags]
    public enum LprReadProcessedFlags
    {
        None = 0,
        ManuallyRemoved = 1,
    }
}
