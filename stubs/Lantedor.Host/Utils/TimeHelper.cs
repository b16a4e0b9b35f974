// Stand-in for the host platform's relative-time arithmetic: moves a time by a number of calendar units.
using System;
using Lantedor.Platform;

namespace Lantedor.Utils
{
    public static class TimeHelper
    {
        /// <summary><paramref name="time"/> moved back by <paramref name="quanta"/> units.</summary>
        public static DateTime Substract(DateTime time, RelativeTimeUnit unit, int quanta) => Add(time, unit, -quanta);

        /// <summary><paramref name="time"/> moved forward by <paramref name="quanta"/> units.</summary>
        public static DateTime Add(DateTime time, RelativeTimeUnit unit, int quanta)
        {
            switch (unit)
            {
                case RelativeTimeUnit.Years: return time.AddYears(quanta);
                case RelativeTimeUnit.Months: return time.AddMonths(quanta);
                case RelativeTimeUnit.Weeks: return time.AddDays(7.0 * quanta);
                case RelativeTimeUnit.Days: return time.AddDays(quanta);
                case RelativeTimeUnit.Hours: return time.AddHours(quanta);
                case RelativeTimeUnit.Minutes: return time.AddMinutes(quanta);
                default: return time.AddSeconds(quanta);
            }
        }

        /// <summary>The length of one <paramref name="unit"/> in ticks (a month as 30 days, a year as 365).</summary>
        public static long GetTickCountPerTimeUnit(RelativeTimeUnit unit)
        {
            switch (unit)
            {
                case RelativeTimeUnit.Years: return 365 * TimeSpan.TicksPerDay;
                case RelativeTimeUnit.Months: return 30 * TimeSpan.TicksPerDay;
                case RelativeTimeUnit.Weeks: return 7 * TimeSpan.TicksPerDay;
                case RelativeTimeUnit.Days: return TimeSpan.TicksPerDay;
                case RelativeTimeUnit.Hours: return TimeSpan.TicksPerHour;
                case RelativeTimeUnit.Minutes: return TimeSpan.TicksPerMinute;
                default: return TimeSpan.TicksPerSecond;
            }
        }
    }
}
