using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Windows.Controls.Toast.Converter
{
    /// <summary>
    /// This converter can convert a DateTime to a string that represent how much time was
    /// elapsed between the DateTime and now
    /// </summary>
    public class DateTimeToTimeSinceStringConverter : IValueConverter
    {
        const int SecondInAMinute = 60;
        const int SecondInAnHour = 3600;
        const int SecondInADay = 86400;

        /// <summary>
        /// Converts a DateTime to a string that represent how much time was
        /// elapsed between the DateTime and now
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The value of the converter to indicate if we have to use UTC now or date time now.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A string with user information on how long event has started.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string result = string.Empty;

            if (value is DateTime)
            {
                DateTime date = (DateTime)value;
                // The parameter is used only when it is a bool; a null or any other type means
                // UTC.
                int deltaInSeconds = GetSecondsSinceDateTime(date, parameter as bool?);

                // The ranges below are [0,60), [60,3600), [3600,86400) and 86400 or more. Integer
                // division truncates, so 7199 seconds shows as 1 hour.
                if (deltaInSeconds < SecondInAMinute)
                {
                    result = TLanguage.GetString(14566);
                }
                else if (deltaInSeconds >= SecondInAMinute && deltaInSeconds < SecondInAnHour)
                {
                    result = string.Format(TLanguage.GetString(8031), (deltaInSeconds / SecondInAMinute));
                }
                else if (deltaInSeconds >= SecondInAnHour && deltaInSeconds < SecondInADay)
                {
                    result = string.Format(TLanguage.GetString(8032), (deltaInSeconds / SecondInAnHour));
                }
                else
                {
                    result = string.Format(TLanguage.GetString(14560), (deltaInSeconds / SecondInADay));
                }
            }

            return result;
        }

        /// <summary>
        /// This method has no effect since the converter is one-way only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// Gets the number of seconds elapsed between the specified date and now.
        /// </summary>
        /// <param name="date">The since date.</param>
        /// <param name="isUtc">A boolean indicating if we have to use UTC now or date time now.</param>
        /// <returns>The total number of seconds.</returns>
        private int GetSecondsSinceDateTime(DateTime date, bool? isUtc)
        {
            // Unless the parameter is false, the value is compared with UTC now, so a local
            // DateTime would be off by the UTC offset.
            DateTime dateNow = isUtc ?? true ? DateTime.UtcNow : DateTime.Now;
            // The cast to int truncates fractional seconds.
            int deltaInSeconds = (int)(dateNow - date).TotalSeconds;

            // A date in the future is clamped to 0, so it falls in the first range.
            if (deltaInSeconds < 0)
            {
                deltaInSeconds = 0;
            }

            return deltaInSeconds;
        }
    }
}
