#nullable disable
using Lantedor.Windows.Data.Converters;
using System;
using System.Globalization;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Converts a boolean value to a predicate for the <see cref="TimeRangePicker.TimeUnit"/> enum that returns true if the value is false and the enum is not <see cref="TimeRangePicker.TimeUnit.Seconds"/>.
    /// </summary>
    public class BoolToSecondsVisiblePredicateConverter : OneWayValueConverter
    {
        /// <inheritdoc />
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only an explicit false yields a filter; true, null or a non-boolean value falls
            // through to a null result.
            if (value is bool showSeconds
                && !showSeconds)
            {
                return new Predicate<Enum>(unitEnum =>
                {
                    // Values of any other enum type are filtered out, not passed through.
                    if (unitEnum is TimeRangePicker.TimeUnit timeUnit)
                    {
                        return timeUnit != TimeRangePicker.TimeUnit.Seconds;
                    }

                    return false;
                });
            }

            return default;
        }
    }
}
