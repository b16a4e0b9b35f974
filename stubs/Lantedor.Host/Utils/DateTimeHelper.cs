// Stand-in for the host platform's date and time text helpers (Lantedor.Utils.DateTimeHelper).
using System;
using System.Globalization;

namespace Lantedor.Utils
{
    public static class DateTimeHelper
    {
        /// <summary>The time of day in the culture's short time pattern (the current culture when none is given).</summary>
        public static string ToShortTimeStringEx(this DateTime time, CultureInfo culture)
        {
            var format = culture ?? CultureInfo.CurrentCulture;
            return time.ToString(format.DateTimeFormat.ShortTimePattern, format);
        }
    }
}
