// Stand-in for the host platform's date-time to text converter (a time shown as the current culture's general format, or a given format, with its zone abbreviation).
using System;
using System.Globalization;
using System.Windows.Data;

namespace Lantedor.Windows.Data.Converters
{
    public class DateTimeToStringConverter : IValueConverter
    {
        /// <summary>Whether DateTime.MinValue and MaxValue are shown rather than left empty.</summary>
        public bool ShowUnsetValue { get; set; }

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DateTime time))
                return null;
            if (!ShowUnsetValue && (time == DateTime.MinValue || time == DateTime.MaxValue))
                return null;
            return FormatDateTime(time, parameter as string, string.Empty, false);
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>The time in the given format (the culture's general format when none), followed by the zone abbreviation when it is shown.</summary>
        protected string FormatDateTime(DateTime dateTime, string format, string timeZoneAbbreviation, bool isTimeZoneDisplayed)
        {
            string text = string.IsNullOrEmpty(format) ? dateTime.ToString(CultureInfo.CurrentCulture) : dateTime.ToString(format, CultureInfo.CurrentCulture);
            if (isTimeZoneDisplayed && !string.IsNullOrEmpty(timeZoneAbbreviation))
                text += " " + timeZoneAbbreviation;
            return text;
        }
    }
}
