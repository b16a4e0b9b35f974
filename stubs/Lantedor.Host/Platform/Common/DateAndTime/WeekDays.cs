// Stand-in for the host platform's day of the week of a recurrence (numbered as System.DayOfWeek).
namespace Lantedor.Platform.Common.DateAndTime
{
    public enum WeekDays
    {
        Sunday,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
    }
}
