using System;
using System.Globalization;
using System.Windows.Data;
using Lantedor.Synergis.Windows.Data.Converters;

namespace Lantedor.Synergis.Reporting.Converters
{
    /// <summary>
    /// Shows the date part of a report column holding a date (the short date of the culture).
    /// </summary>
    [ValueConversion(typeof(DateTime), typeof(string))]
    public sealed class DateToStringConverter : FieldConverter
    {
        /// <param name="fieldName">The column holding the date.</param>
        public DateToStringConverter(string fieldName)
            : base(fieldName)
        {
        }

        /// <summary>The short date; the value's text when it is no date, empty when there is none.</summary>
        protected override object ConvertValue(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime date)
            {
                return date.ToString("d", culture ?? CultureInfo.CurrentCulture);
            }

            return value == null || value is DBNull ? string.Empty : value.ToString();
        }
    }
}
