// Stand-in for the host platform's calendar units of a GregorianDuration.
namespace Lantedor.Platform.Common
{
    public enum DurationUnit
    {
        Second,
        Minute,
        Hour,
        Day,
        Month,
        Year,
        // The plural names 034 uses, for the same units.
        Days = Day,
        Hours = Hour,
        Minutes = Minute,
        Seconds = Second,
        Week = 6
    }
}
