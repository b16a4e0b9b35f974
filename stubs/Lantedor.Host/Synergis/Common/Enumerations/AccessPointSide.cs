// Stand-in for the host platform's access point side enumeration.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum AccessPointSide
    {
        Undefined = 0,
        None = 0,
        Side0 = 1,
        Entry = 1,
        In = 1,
        Out = 2,
        WebpageTimeAttendanceReport,
        WebpageTimeAttendance,
    }
}
