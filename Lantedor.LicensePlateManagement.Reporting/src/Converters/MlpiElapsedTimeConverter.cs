using System;
using System.Globalization;
using System.Windows.Data;
using Lantedor.Synergis.Windows.Data.Converters;

namespace Lantedor.Synergis.Reporting.AutoVu.Converters
{
    /// <summary>
    /// Converts the time a vehicle has been parked, in seconds, into readable text.
    /// </summary>
    [ValueConversion(typeof(int), typeof(string))]
    public sealed class MlpiElapsedTimeConverter : FieldConverter
    {
        private readonly TimeSpanToStringConverter m_timeSpanConverter = new TimeSpanToStringConverter();

        /// <summary>
        /// Initializes a new instance of the <see cref="MlpiElapsedTimeConverter"/> class, reading the ElapsedTime column.
        /// </summary>
        public MlpiElapsedTimeConverter()
            : base(InventoryReport.ElapsedTime)
        {
        }

        /// <summary>
        /// Gives the elapsed time as text; empty when the row has none.
        /// </summary>
        protected override object ConvertValue(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is int seconds ? m_timeSpanConverter.Convert(TimeSpan.FromSeconds(seconds), typeof(string), parameter, culture) : string.Empty;
        }
    }
}
