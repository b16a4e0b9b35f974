using System;
using System.Globalization;
using System.Windows.Data;
using Lantedor.Synergis.Windows.Data.Converters;

namespace Lantedor.Synergis.Reporting.Converters
{
    /// <summary>
    /// Converts a parking session duration column (a TimeSpan, or its ticks) into readable text.
    /// </summary>
    [ValueConversion(typeof(TimeSpan), typeof(string))]
    public sealed class SessionDurationToStringConverter : FieldConverter
    {
        private readonly TimeSpanToStringConverter m_timeSpanConverter = new TimeSpanToStringConverter();

        /// <summary>
        /// Initializes a new instance of the <see cref="SessionDurationToStringConverter"/> class.
        /// </summary>
        /// <param name="fieldName">The column holding the duration.</param>
        public SessionDurationToStringConverter(string fieldName)
            : base(fieldName)
        {
        }

        /// <summary>
        /// Gives the duration as text; empty when the column holds no duration.
        /// </summary>
        protected override object ConvertValue(object value, Type targetType, object parameter, CultureInfo culture)
        {
            TimeSpan duration;
            if (value is TimeSpan span)
            {
                duration = span;
            }
            else if (value is long ticks)
            {
                duration = TimeSpan.FromTicks(ticks);
            }
            else
            {
                return string.Empty;
            }

            return m_timeSpanConverter.Convert(duration, typeof(string), parameter, culture);
        }
    }
}
