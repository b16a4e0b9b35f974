/*
 * Turns a bound VehicleSpeed into report text: the speed with at most two decimals, followed by a
 * unit suffix when the unit is known. A speed without a value shows as an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Lantedor.Synergis.Reporting.AutoVu.Enumerations;
using Lantedor.Synergis.Reporting.AutoVu.Items;
using Lantedor.Synergis.Windows.Data.Converters;

namespace Lantedor.Synergis.Reporting.AutoVu.Converters
{
    /// <summary>
    /// Shows a vehicle speed read from an annotation field as its number and unit ("50 mph"); empty when the speed has no value.
    /// </summary>
    [ValueConversion(typeof(VehicleSpeed), typeof(string))]
    public sealed class VehicleSpeedToStringConverter : FieldConverter
    {
        protected override object ConvertValue(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is VehicleSpeed speed)
            {
                if (!speed.Speed.HasValue)
                {
                    return string.Empty;
                }

                // The "0.##" format drops trailing zeros and rounds to two places, so 50.0 gives
                // "50" and 48.256 gives "48.26". With no culture passed, the current culture
                // chooses the decimal separator.
                var number = speed.Speed.Value.ToString("0.##", culture ?? CultureInfo.CurrentCulture);
                switch (speed.Unit)
                {
                    case VehicleSpeedUnit.Kmh:
                        return number + " km/h";
                    case VehicleSpeedUnit.Mph:
                        return number + " mph";
                    default:
                        return number;
                }
            }

            // Any input that is not a VehicleSpeed lands here: null and DBNull show as empty text,
            // and anything else shows its own ToString.
            return value == null || value is DBNull ? string.Empty : value.ToString();
        }
    }
}
