// Stand-in for the host platform's schedule coverage kinds.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum CoverageType
    {
        Daily = 0,
        Weekly,
        Ordinal,
        Specific,
        DailyRepetition,
    }
}
