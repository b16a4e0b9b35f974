// Stand-in for the host platform's TimeSpan helpers (Lantedor.Utils): a duration as log text.
using System;
using System.Globalization;

namespace Lantedor.Utils
{
    public static class TimeSpanExtensions
    {
        /// <summary>A short text for logs: "850 ms", "12.3 s", or "01:02:03" past a minute.</summary>
        public static string ToLogSpan(this TimeSpan span)
        {
            if (span.TotalSeconds < 1)
                return span.TotalMilliseconds.ToString("0", CultureInfo.InvariantCulture) + " ms";
            if (span.TotalMinutes < 1)
                return span.TotalSeconds.ToString("0.0", CultureInfo.InvariantCulture) + " s";
            return span.ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture);
        }
    }
}
