// Stand-in for the host platform's door test failure reason.
using System;

namespace Lantedor.AccessControl.Common.Enumerations
{
    public enum DoorTestFailedEventSubType
    {
        Unknown = 0,
    }
}
