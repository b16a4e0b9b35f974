namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    using System;
    using System.Diagnostics;
    using System.Globalization;

    /// <summary>A converter from distance in meters and time span to unit measure text</summary>
    public class DistanceWithMeasurementAndTimeToSpeedConverter : Lantedor.Windows.Data.Converters.OneWayMultiValueConverter
    {
        /// <summary>Converts a value.</summary>
        /// <param name="values">The values that are produced by the binding sources.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Only an int meter count, a DistanceMeasurement and a TimeSpan, in that order, are
            // converted; any other shape falls through to "?".
            if (values.Length == 3
                && values[0] is int meter
                && values[1] is Enumerations.DistanceMeasurement unit
                && values[2] is TimeSpan time)
            {
                try
                {
                    var timeInSeconds = time.TotalSeconds;
                    var hoursInSeconds = timeInSeconds / 3600;

                    // Meters divided by elapsed hours, e.g. 1000 m over 30 minutes gives 1000 /
                    // 0.5 = 2000. A zero span yields infinity or NaN from double division rather
                    // than an exception.
                    var convertMeterPerHour = meter / hoursInSeconds;
                    var unitText = Platform.Common.Core.MeasurementUnit.GetUnitSpeedPerHourAbbreviation(
                        unit);

                    // ".##" keeps at most two decimals and drops a leading zero, so 0.5 shows as
                    // ".5".
                    return $"{string.Format(Sentinel.Resources.TLanguage.CurrentCulture, "{0:.##}", convertMeterPerHour)} {unitText}";
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.Message);
                    // Any failure shows the localized MPH text instead of a number.
                    return Sentinel.Resources.TLanguage.GetString((int)Sentinel.Resources.StringId.MPH);
                }
            }

            return "?";
        }
    }
}
