using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.Toast.Converter
{
    /// <summary>
    /// This converter can convert a DateTime to a Time text (HH:mm format).
    /// </summary>
    public class DateTimeToHourMinuteStringConverter : IValueConverter
    {
        /// <summary>
        /// Converts the date to a Time text (HH:mm format).
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string result = string.Empty;

            if (value is DateTime)
            {
                DateTime d = (DateTime)value;
                // The value is treated as UTC and converted to local time. "HH" gives a 24-hour
                // clock, so 13:05 is shown rather than 1:05.
                result = d.ToLocalTime().ToString("HH:mm");
            }

            // Any value that is not a DateTime, including null, produces an empty string.
            return result;
        }

        /// <summary>
        /// This method has no effect since the converter is one-way only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
