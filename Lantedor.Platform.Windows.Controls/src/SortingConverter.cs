using System;
using System.Globalization;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Binds a checkable menu item to a sorting mode: the item is checked when the bound sorting equals the converter
    /// parameter, and checking it writes that mode back.
    /// </summary>
    public class SortingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && value.Equals(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unchecking an item leaves the sorting as it is: one mode is always selected.
            return value is bool isChecked && isChecked ? parameter : Binding.DoNothing;
        }
    }
}
