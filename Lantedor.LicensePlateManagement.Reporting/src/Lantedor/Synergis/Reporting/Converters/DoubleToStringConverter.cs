/*
 * Formats a bound double for a report column with at most two decimals, and shows null or a
 * database null as empty text.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Lantedor.Synergis.Windows.Data.Converters;

namespace Lantedor.Synergis.Reporting.Converters
{
    /// <summary>
    /// Shows a number column with at most two decimals.
    /// </summary>
    [ValueConversion(typeof(double), typeof(string))]
    public sealed class DoubleToStringConverter : FieldConverter
    {
        protected override object ConvertValue(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is double number)
            {
                // Traced: 3.14159 gives "3.14" and 2.0 gives "2".
                return number.ToString("0.##", culture ?? CultureInfo.CurrentCulture);
            }

            // A boxed float or decimal fails the double test, so it prints through its own
            // ToString, unrounded.
            return value == null || value is DBNull ? string.Empty : value.ToString();
        }
    }
}
