// Stand-in for the host platform's utilities: time formats for logs.
using System;
using System.Globalization;

namespace Lantedor.Utils
{
    public static class DateTimeExtensions
    {
        public static string ToLogTime(this DateTime time) => time.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
    }
}
