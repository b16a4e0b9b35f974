// Stand-in for the host platform's time zone helpers (over System.TimeZoneInfo).
using System;

namespace Lantedor.TimeZone
{
    public static class TimeZoneUtil
    {
        /// <summary>The UTC time in that zone; in the machine's zone when none is given.</summary>
        public static DateTime ToLocalTime(DateTime universalTime, TimeZoneInfo timeZone)
        {
            var utc = DateTime.SpecifyKind(universalTime, DateTimeKind.Utc);
            return timeZone == null ? utc.ToLocalTime() : TimeZoneInfo.ConvertTimeFromUtc(utc, timeZone);
        }

        /// <summary>The zone of that id, or null when the machine does not know it.</summary>
        public static TimeZoneInfo TryFindSystemTimeZoneById(string id)
        {
            try
            {
                return string.IsNullOrEmpty(id) ? null : TimeZoneInfo.FindSystemTimeZoneById(id);
            }
            catch (TimeZoneNotFoundException)
            {
                return null;
            }
            catch (InvalidTimeZoneException)
            {
                return null;
            }
        }

        /// <summary>The time of that zone as UTC; from the machine's zone when none is given.</summary>
        public static DateTime ToUniversalTime(DateTime time, TimeZoneInfo timeZone)
        {
            if (timeZone == null)
                return time.ToUniversalTime();
            return TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(time, DateTimeKind.Unspecified), timeZone);
        }
    }
}
