// Stand-in for the host platform's unit of a relative time (units from smallest to largest; the singular names are the same units).
namespace Lantedor.Platform
{
    public enum RelativeTimeUnit
    {
        Seconds,
        Minutes,
        Hours,
        Days,
        Weeks,
        Months,
        Years,
        Second = Seconds,
        Minute = Minutes,
        Hour = Hours,
        Day = Days,
        Week = Weeks,
        Month = Months,
        Year = Years,
    }
}
