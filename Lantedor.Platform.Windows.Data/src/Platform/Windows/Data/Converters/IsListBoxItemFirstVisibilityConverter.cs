using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Windows.Data.Converters;
using Lantedor.Windows.Data.VisualTree;

namespace Lantedor.Platform.Windows.Data.Converters
{
    /// <summary>
    /// Converter to determine the visibility of item is first in ListBox.
    /// </summary>
    public class IsListBoxItemFirstVisibilityConverter : OneWayValueConverter
    {
        /// <summary>
        /// Gets or sets a value indicating whether the visibility is inverted.
        /// </summary>
        public bool Inverted
        {
            get; set;
        }

        /// <summary>
        /// Converts the value.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ListBoxItem item)
            {
                // FindParent can return null when the item is not in a ListBox. Such an item counts
                // as not first.
                ListBox parent = item.FindParent<ListBox>(true);

                // IndexFromContainer gives -1 for a container not yet generated, which counts as
                // not first.
                int indexOf = parent?.ItemContainerGenerator.IndexFromContainer(item) ?? -1;
                bool isFirst = indexOf == 0;

                if (Inverted)
                {
                    isFirst = !isFirst;
                }

                return isFirst ? Visibility.Visible : Visibility.Collapsed;
            }

            return Visibility.Collapsed;
        }
    }
}
