// Stand-in for the host platform's utilities: time formats for logs, SQL time precision.
using System;
using System.Globalization;

namespace Lantedor.Utils
{
    public static class DateTimeExtensions
    {
        public static string ToLogTime(this DateTime time) => time.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);

        /// <summary>Rounds <paramref name="time"/> to what an SQL datetime column stores (1/300 s steps), keeping its kind.</summary>
        public static DateTime AdjustToSqlTime(this DateTime time)
            => DateTime.SpecifyKind(new System.Data.SqlTypes.SqlDateTime(time).Value, time.Kind);

        /// <summary>The UTC time as the wall clock of that time zone shows it.</summary>
        public static DateTime ToLocalTime(this DateTime utcTime, TimeZoneInfo timeZone)
            => TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utcTime, DateTimeKind.Utc), timeZone);
    }
}
