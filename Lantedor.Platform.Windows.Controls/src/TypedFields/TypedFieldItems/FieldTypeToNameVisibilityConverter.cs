/*
 * Hides the name part of a field when the bound CustomFieldType is Boolean and shows it for every
 * other type, in one direction only.
 */
using Lantedor.Sentinel.Common.Interfaces.CustomFields;
using Lantedor.Windows.Data.Converters;
using System;
using System.Globalization;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems
{
    /// <summary>
    /// Converts CustomFieldType to a name visibility for the stackpanel
    /// </summary>
    public class FieldTypeToNameVisibilityConverter : OneWayValueConverter
    {
        /// <summary>
        /// Convert
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var visibility = Visibility.Visible;

            // A value that is not a CustomFieldType, including null, falls through to Visible.
            if (value is CustomFieldType)
            {
                var type = (CustomFieldType)value;
                switch (type)
                {
                    // Boolean is the only collapsed case, so every other enum value keeps its name
                    // visible.
                    case CustomFieldType.Boolean:
                        visibility = Visibility.Collapsed;
                        break;
                }
            }

            return visibility;
        }
    }
}
