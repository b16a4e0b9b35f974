using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Lantedor.Platform.Maps.Converters
{
    [ValueConversion(typeof(Boolean), typeof(Double))]
    internal sealed class BooleanToStrokeThicknessConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-bool input gives 0, hiding the stroke; the result is a Double, matching the
            // declared target.
            return value is bool ? (bool)value ? 1.0 : 0.0 : (object)0.0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("ConvertBack not supported");
        }
    }
}
