// Stand-in for the host platform's converter from an item count to a visibility (Lantedor.Windows.Data.Converters): shown when there are items.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Lantedor.Windows.Data.Converters
{
    public class CountToVisibilityConverter : IValueConverter
    {
        /// <summary>Visible for a positive count, collapsed for zero or anything that is not a count.</summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is int count && count > 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
