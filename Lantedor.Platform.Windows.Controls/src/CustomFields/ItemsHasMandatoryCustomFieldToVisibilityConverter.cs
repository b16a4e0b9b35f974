/*
 * A one-way converter that returns Visibility.Visible if a ReadOnlyObservableCollection<object>
 * holds at least one mandatory TypedFieldItem, and Visibility.Collapsed otherwise.
 */
namespace Lantedor.Platform.Windows.Controls.CustomFields
{
    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Windows;
    using Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems;
    using Lantedor.Windows.Data.Converters;

    public class ItemsHasMandatoryCustomFieldToVisibilityConverter : OneWayValueConverter
    {
        #region Public Methods and Operators

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var valueCollection = value as ReadOnlyObservableCollection<object>;
            if (valueCollection != null)
            {
                // The loop stops at the first mandatory item. Entries that are not TypedFieldItems
                // are skipped, and any other input type, including null, falls through to
                // Collapsed.
                foreach (object item in valueCollection)
                {
                    var typedFieldItem = item as TypedFieldItem;
                    if (typedFieldItem != null && typedFieldItem.IsMandatory)
                    {
                        return Visibility.Visible;
                    }
                }
            }

            return Visibility.Collapsed;
        }

        #endregion
    }
}
