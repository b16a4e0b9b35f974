using Lantedor.Sentinel.Resources;
using Lantedor.Windows.Data.Converters;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Lantedor.Platform.Maps.Filters
{
    /// <summary>
    /// Converts a region count to user readable string
    /// </summary>
    [ValueConversion(typeof(int), typeof(string))]
    public class RegionCountToStringConverter : OneWayValueConverter
    {
        /// <summary>
        /// Converts the raw value from the model layer (e.g. int, some kind of ID, etc.) into a user readable string.
        /// </summary>
        /// <param name="value">Raw value.</param>
        /// <returns>A user readable string.</returns>
        public static string Convert(object value)
        {
            // Only a boxed int counts: a long 2 or null falls through to the no-region text.
            if (value is int count)
            {
                // 1 gets the singular text, and above 1 the count fills the template, e.g. 4; zero
                // and negatives get the no-region text.
                if (count == 1)
                {
                    return TLanguage.GetString(15979);
                }
                if (count > 1)
                {
                    return string.Format(TLanguage.GetString(15980), count);
                }
            }
            return TLanguage.GetString(16623);
        }

        /// <summary>
        /// Converts the raw value from the model layer (e.g. int, some kind of ID, etc.) into a user readable string.
        /// </summary>
        /// <param name="value">Raw value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Converter parameter.</param>
        /// <param name="culture">Culture.</param>
        /// <returns>A user readable string.</returns>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Target type, parameter and culture are ignored.
            return Convert(value);
        }
    }
}
