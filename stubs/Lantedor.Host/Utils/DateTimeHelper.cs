// Stand-in for the host platform's date and time text helpers (Lantedor.Utils.DateTimeHelper).
using System;
using System.Globalization;

namespace Lantedor.Utils
{
    public static class DateTimeHelper
    {
        /// <summary>The number of days of the month (1 to 12), in a leap year or not.</summary>
        public static int DaysInMonth(int month, bool isLeapYear) => DateTime.DaysInMonth(isLeapYear ? 2000 : 2001, month);

        /// <summary>The time of day in the culture's short time pattern (the current culture when none is given).</summary>
        public static string ToShortTimeStringEx(this DateTime time, CultureInfo culture)
        {
            var format = culture ?? CultureInfo.CurrentCulture;
            return time.ToString(format.DateTimeFormat.ShortTimePattern, format);
        }
    }
}
