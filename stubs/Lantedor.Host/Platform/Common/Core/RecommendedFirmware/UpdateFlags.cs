// Stand-in for the host platform's flags of a recommended firmware upgrade (Lantedor.Platform.Common.Core.RecommendedFirmware.UpdateFlags).
using System;

namespace Lantedor.Platform.Common.Core.RecommendedFirmware
{
    [Flags]
    public enum UpdateFlags
    {
        None = 0,
        PerformFactoryResetDuringUpgrade = 1,
        OriginalFirmwareUnknown = 2,
    }
}
