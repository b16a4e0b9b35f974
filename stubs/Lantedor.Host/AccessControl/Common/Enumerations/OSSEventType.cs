// Stand-in for the host platform's offline (OSS) door event type.
using System;

namespace Lantedor.AccessControl.Common.Enumerations
{
    public enum OSSEventType
    {
        Unknown = 0,
        AccessGranted,
        AccessDenied,
        DoorForced,
        DoorHeld,
    }
}
