using System.Windows.Controls;
using System.Globalization;
using System;
using Lantedor.Windows.Data.Converters;

namespace Lantedor.Platform.Windows.Data.Converters
{
    /// <summary>
    /// Converts a boolean to a selection mode
    /// </summary>
    [System.Windows.Data.ValueConversion(typeof(bool), typeof(System.Windows.Controls.SelectionMode))]
    public sealed class BooleanToSelectionModeConverter : OneWayValueConverter
    {
        /// <summary>
        /// Converts a boolean to a selection mode
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a boolean true, including null, gives single selection.
            bool isMultiSelect = value is bool && (bool)value;
            if (isMultiSelect)
            {
                return SelectionMode.Extended;
            }
            return SelectionMode.Single;
        }
    }
}
