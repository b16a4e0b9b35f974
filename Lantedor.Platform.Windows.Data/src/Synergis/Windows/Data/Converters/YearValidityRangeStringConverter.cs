namespace Lantedor.Synergis.Windows.Data.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;

    /// <summary>
    /// Converts a <see cref="YearValidityRange"/> to its string representation.
    /// </summary>
    [ValueConversion(typeof(YearValidityRange), typeof(string))]
    public class YearValidityRangeStringConverter : IValueConverter
    {
        /// <summary>
        /// A Leap year. This is a year where a DateTime in february exists.
        /// </summary>
        private const int LeapYear = 2000;

        #region IValueConverter Members

        /// <inheritdoc cref="IValueConverter"/>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or another type throws here; there is no fallback text.
            var range = (YearValidityRange)value;

            // Build dates to represent the first and last dates.
            var firstDatetime = new DateTime(LeapYear, range.FirstMonth, range.FirstDay);
            // The fixed leap year lets February 29 be built. A month and day pair that does not
            // exist throws ArgumentOutOfRangeException.
            var lastDatetime = new DateTime(LeapYear, range.LastMonth, range.LastDay);

            // Only January 1 to December 31 gets the full-year text.
            if (firstDatetime.Month == 1 && firstDatetime.Day == 1 &&
                lastDatetime.Month == 12 && lastDatetime.Day == 31)
            {
                // Special case graphical representation when the range is set to the complete year.
                return TLanguage.GetString(StringId.YearValidityRangeFullYearPolicy);
            }

            // The year is never shown. The month name follows the current thread culture, not the
            // culture argument: March 5 to April 20 gives "March 05 - April 20" under English.
            return firstDatetime.ToString("MMMM dd") + " - " + lastDatetime.ToString("MMMM dd");
        }

        /// <inheritdoc cref="IValueConverter"/>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
