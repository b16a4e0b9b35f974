using System;
using System.Windows.Data;
using System.Globalization;

namespace Lantedor.Platform.Maps.Converters
{
    public sealed class DoubleToIntegerConverter : IValueConverter
    {
        /// <summary>
        /// Converts a double to an integer; NaN and other values give 1.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // Convert.ToInt32 rounds half to even, so 2.5 gives 2 and 3.5 gives 4; infinities or
            // values outside Int32 range throw OverflowException.
            if (value is double && !double.IsNaN((double)value))
            {
                return System.Convert.ToInt32(value);
            }
            // Non-double inputs, including null, also give 1.
            return 1;
        }

        /// <summary>
        /// Converts back to a double; values that cannot be converted give 0.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            double result;
            try
            {
                // A null value gives 0 here without throwing; a non-numeric string throws and is
                // caught below.
                result = System.Convert.ToDouble(value);
            }
            catch (Exception)
            {
                result = 0.0;
            }

            return result;
        }
    }
}
