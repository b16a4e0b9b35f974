// Stand-in for the host platform's boolean to visibility converter (Lantedor.Windows.Data.Converters): true shows,
// false collapses; inverted the other way round.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Lantedor.Windows.Data.Converters
{
    public class BoolToVisibilityConverter : IValueConverter
    {
        public bool Inverted { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool visible = value is bool b && b;
            return visible != Inverted ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool visible = value is Visibility v && v == Visibility.Visible;
            return visible != Inverted;
        }
    }
}
