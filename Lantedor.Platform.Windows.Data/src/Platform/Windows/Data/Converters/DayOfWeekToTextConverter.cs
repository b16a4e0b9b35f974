using System;
using System.Globalization;
using System.Windows.Data;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Windows.Data.Converters
{
    /// <summary>
    /// Converts a DayOfWeek value to it's name.
    /// </summary>
    public class DayOfWeekToTextConverter : IValueConverter
    {
        /// <summary>
        /// Converts a DayOfWeek value to it's name.
        /// </summary>
        /// <param name="value">Must convert to <see cref="DayOfWeek"/> enum.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only int and DayOfWeek are accepted; an unboxed cast from any other type would
            // throw. Ints outside 0 to 6 match no case and give an empty string.
            if (value != null && (value is int || value is DayOfWeek))
            {
                // Sunday is 0 in DayOfWeek, so an int of 0 maps to the Sunday text.
                switch ((DayOfWeek)value)
                {
                    case DayOfWeek.Monday:
                        return TLanguage.GetString(2011);
                    case DayOfWeek.Tuesday:
                        return TLanguage.GetString(2012);
                    case DayOfWeek.Wednesday:
                        return TLanguage.GetString(2013);
                    case DayOfWeek.Thursday:
                        return TLanguage.GetString(2014);
                    case DayOfWeek.Friday:
                        return TLanguage.GetString(2015);
                    case DayOfWeek.Saturday:
                        return TLanguage.GetString(2016);
                    case DayOfWeek.Sunday:
                        return TLanguage.GetString(2017);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Converts back from value to un-implemented value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns></returns>
        /// <exception cref="NotImplementedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
