// Stand-in for the host platform's emergency door reset origin.
using System;

namespace Lantedor.AccessControl.Common.Enumerations
{
    public enum EmergencyDoorResetEventSubType
    {
        Unknown = 0,
    }
}
