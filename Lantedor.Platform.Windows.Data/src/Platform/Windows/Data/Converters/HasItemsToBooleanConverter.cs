using System;
using System.Globalization;
using System.Windows.Controls;
using Lantedor.Windows.Data.Converters;

namespace Lantedor.Platform.Windows.Data.Converters
{
    /// <summary>
    /// Converts HasItems to a boolean value. True if there are items, false if not.
    /// </summary>
    public class HasItemsToBooleanConverter : OneWayValueConverter
    {
        /// <summary>
        /// Converts HasItems to a boolean value. True if there are items, false if not.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be the ItemsControl itself, not its HasItems property.
            ItemsControl itemsControl = value as ItemsControl;
            if (itemsControl != null)
            {
                return itemsControl.HasItems;
            }
            return false;
        }
    }
}
