/*
 * Shows a zero-based tile index as a one-based number string, so 0 displays as "1" and 4 as "5".
 * Non-int values give null, and converting back is unsupported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Lantedor.Synergis.Tiles.Controls {
    [ValueConversion(typeof(int), typeof(string))]
    internal sealed class TileNumberToStringConverter : IValueConverter {
        public object Convert(object value, Type typeTarget, object parameter, CultureInfo culture) {
            if (value is int) {
                int number = (int)value;
                number++;
                return number.ToString();
            }
            return null;
        }

        public object ConvertBack(object value, Type typeTarget, object parameter, CultureInfo culture) {
            throw new NotSupportedException("ConvertBack not supported");
        }
    }
}
