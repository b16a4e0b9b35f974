// Stand-in for the host platform's emergency door unlock reason.
using System;

namespace Lantedor.AccessControl.Common.Enumerations
{
    public enum EmergencyDoorUnlockedEventSubType
    {
        Unknown = 0,
    }
}
