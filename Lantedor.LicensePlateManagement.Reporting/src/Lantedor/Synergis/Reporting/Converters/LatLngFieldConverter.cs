using System;
using System.Globalization;
using System.Windows.Data;
using Lantedor.Synergis.Windows.Data.Converters;

namespace Lantedor.Synergis.Reporting.Converters
{
    /// <summary>
    /// Shows a latitude or longitude column in degrees with six decimals (about 0.1 m); empty when the read has no position.
    /// </summary>
    [ValueConversion(typeof(double), typeof(string))]
    public sealed class LatLngFieldConverter : FieldConverter
    {
        /// <param name="fieldName">The column holding the coordinate.</param>
        public LatLngFieldConverter(string fieldName)
            : base(fieldName)
        {
        }

        protected override object ConvertValue(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is double coordinate)
            {
                return coordinate.ToString("F6", culture ?? CultureInfo.CurrentCulture);
            }

            return value == null || value is DBNull ? string.Empty : value.ToString();
        }
    }
}
