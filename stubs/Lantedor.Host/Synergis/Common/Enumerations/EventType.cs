// Stand-in for the host platform's event type enumeration (only the members the drivers raise).
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum EventType
    {
        None = 0,
        AccessGranted,
        AccessDenied,
        AccessArea_DenyLocalHardAntipassback,
        BatteryFailureChange,
        Custom,
        DoorForced,
        DoorForcedSecure,
        DoorHeld,
        DoorHeldOpen,
        DoorShunted,
        DoorValidation_Denied,
        DoorValidation_Forced,
        DoorValidation_Granted,
        DoorValidation_HeldOpen,
        Entry,
        StatusChange,
        System_Incomplete_Synchronization,
        TamperDetected,
        AcFailureChange,
        MotionPercentagesOptimized,
        ActionTriggerCameraLiveCamera,
        ActionTriggerCameraPlayback,
        CustomEvent,
        DoorAlarm,
        NA,
        Unknown,
        ScheduleStopped,
        ScheduleEnded,
        Manual,
        ValueUpdate,
        SecurityAudit,
        CommunicationFailure,
        OperatorMessage,
    
        /// <summary>No event type (the data named none).</summary>
        Null = None,
        LicensePlateReadFixed = OperatorMessage + 1,
        PlateRead,
        PlateHit,
    }
}
