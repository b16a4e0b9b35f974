// Stand-in for the host platform's behaviour kinds of doors and areas.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum BehaviorType
    {
        None = 0,
        AutoRequestToExitAccessPoint,
        DoorForcedEntry,
        DoorHeldOpen,
        DoorLeftOpenTooLong,
        DoorOpenForTooLong,
        MaintenanceMode,
        Promiscuous,
        REX,
        RequestToExit,
        SecuredAreaSystem,
        UnlockForMaintenance,
    }
}
