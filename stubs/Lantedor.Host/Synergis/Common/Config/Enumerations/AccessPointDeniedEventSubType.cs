// Stand-in for the host platform's access denial reasons.
using System;

namespace Lantedor.Synergis.Common.Config.Enumerations
{
    public enum AccessPointDeniedEventSubType
    {
        Other = 0,
        Antipassback,
        MaximumAreaOccupancy,
        Credential,
        NotInSchedule,
        PinOnly,
        Unlock,
        Other0C,
    }
}
