// Stand-in for the host platform's ordinal of a weekday in its month (First is 1).
namespace Lantedor.Platform.Common.DateAndTime
{
    public enum DayOrdinal
    {
        First = 1,
        Second,
        Third,
        Fourth,
        Last,
    }
}
