/*
 * Maps RelativeTimeUnit values to TimeRangePicker.TimeUnit values and back for data binding,
 * pairing days, hours, minutes and seconds one to one. Convert quietly returns null for any other
 * input, while ConvertBack also returns null but first logs a warning, whether the value is an
 * unlisted unit or of another type.
 */
#nullable disable
using Lantedor.Diagnostics.Logging;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Converts the <see cref="RelativeTimeUnit"/> to <see cref="TimeRangePicker.TimeUnit"/>.
    /// </summary>
    public class TimeUnitToTimePickerUnitConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any non-RelativeTimeUnit value skips the switch and yields null.
            if (value is RelativeTimeUnit relativeTimeUnit)
            {
                switch (relativeTimeUnit)
                {
                    case RelativeTimeUnit.Days:
                        return TimeRangePicker.TimeUnit.Days;
                    case RelativeTimeUnit.Hours:
                        return TimeRangePicker.TimeUnit.Hours;
                    case RelativeTimeUnit.Minutes:
                        return TimeRangePicker.TimeUnit.Minutes;
                    case RelativeTimeUnit.Seconds:
                        return TimeRangePicker.TimeUnit.Seconds;
                    // Reached by a RelativeTimeUnit member other than the four listed, which is
                    // dropped without logging.
                    default:
                        return null;
                }
            }

            return null;
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null also fails this test, so it reaches the final warning with an empty type name.
            if (value is TimeRangePicker.TimeUnit timeUnit)
            {
                switch (timeUnit)
                {
                    case TimeRangePicker.TimeUnit.Days:
                        return RelativeTimeUnit.Days;
                    case TimeRangePicker.TimeUnit.Hours:
                        return RelativeTimeUnit.Hours;
                    case TimeRangePicker.TimeUnit.Minutes:
                        return RelativeTimeUnit.Minutes;
                    case TimeRangePicker.TimeUnit.Seconds:
                        return RelativeTimeUnit.Seconds;
                    default:
                        // Because of the null-conditional, the message is only built and traced
                        // when the Warning level is available.
                        GlobalLogManager.GetClassLogger(GetType()).Warning?.Trace($"Unknown {nameof(TimeRangePicker)}.{nameof(TimeRangePicker.TimeUnit)} {timeUnit} cannot be converted to a {nameof(RelativeTimeUnit)} value.");
                        return null;
                }
            }

            GlobalLogManager.GetClassLogger(GetType()).Warning?.Trace($"Frontend time unit of invalid type {value?.GetType()} was sent in this converter, but was expecting {nameof(TimeRangePicker.TimeUnit)}.");
            return null;
        }
    }
}
