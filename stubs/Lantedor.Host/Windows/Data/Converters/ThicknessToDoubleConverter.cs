// Stand-in for the host platform's converter between a uniform Thickness and its width (Lantedor.Windows.Data.Converters).
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Lantedor.Windows.Data.Converters
{
    public class ThicknessToDoubleConverter : IValueConverter
    {
        /// <summary>The left width of the thickness (the thickness is taken as uniform); anything else is left unset.</summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Thickness thickness ? thickness.Left : DependencyProperty.UnsetValue;
        }

        /// <summary>A uniform thickness of the given width; anything else is left unset.</summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is double width ? new Thickness(width) : DependencyProperty.UnsetValue;
        }
    }
}
