// Stand-in for the host platform's set of days of the week.
using System;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage
{
    [Flags]
    public enum WeekDays
    {
        None = 0,
        Sunday = 1,
        Monday = 2,
        Tuesday = 4,
        Wednesday = 8,
        Thursday = 16,
        Friday = 32,
        Saturday = 64,
    }
}
