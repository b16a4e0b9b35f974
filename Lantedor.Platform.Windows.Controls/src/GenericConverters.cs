using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Converters that views use through x:Static.
    /// </summary>
    public static class GenericConverters
    {
        /// <summary>
        /// Converts a border brush to a border thickness: as wide as the converter parameter when a brush is set, none
        /// otherwise.
        /// </summary>
        public static readonly IValueConverter GetBorderThickness = new BorderThicknessConverter();

        private sealed class BorderThicknessConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return value == null ? new Thickness(0) : new Thickness(System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture));
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}
