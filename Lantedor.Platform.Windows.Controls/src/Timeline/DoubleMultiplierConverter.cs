using System;
using System.Globalization;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.Timeline
{
    /// <summary>
    /// Applies a given multiplier to an input number.
    /// </summary>
    [ValueConversion(typeof(double), typeof(double))]
    internal sealed class DoubleMultiplierConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Convert using given double a double multiplier(String)
        /// </summary>
        /// <param name="value">value to convert(double)</param>
        /// <param name="targetType">Type of the target</param>
        /// <param name="parameter">double multiplier as string</param>
        /// <param name="culture">Culture of target</param>
        /// <returns>The result of the conversion or 0</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed double is multiplied; any other input type, or a missing parameter,
            // falls through to 0 rather than throwing.
            if (value is double)
            {
                double multiplator = (double)value;
                if (parameter != null)
                {
                    // The parameter is parsed with the invariant culture so a XAML literal such as
                    // "0.5" reads the same under every UI culture. A parameter that is not a
                    // number makes double.Parse throw.
                    var multiplicator = double.Parse(parameter.ToString(), CultureInfo.InvariantCulture);
                    return multiplator * multiplicator;
                }
            }
            return 0;
        }

        /// <summary>
        /// Not implemented
        /// </summary>
        /// <param name="value">value to convert(Object)</param>
        /// <param name="targetType">Type of the target</param>
        /// <param name="parameter">multiplier as double</param>
        /// <param name="culture">Culture of target</param>
        /// <returns>Nothing</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding is one way only; a TwoWay binding through this converter throws here.
            throw new NotSupportedException();
        }

        #endregion IValueConverter Members
    }
}
