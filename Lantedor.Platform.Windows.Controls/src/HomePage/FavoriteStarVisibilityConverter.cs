using System;
using System.Globalization;
using System.Windows;
using Lantedor.Windows.Data.Converters;

namespace Lantedor.Platform.Windows.Controls.HomePage
{
    /// <summary>
    /// Get visibility of a star that will be someone's favorite or unfavorite.
    /// </summary>
    public class FavoriteStarVisibilityConverter : OneWayMultiValueConverter
    {
        /// <summary>
        /// Converts a value from source to target type.
        /// </summary>
        /// <param name="values">Values to convert.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Conversion parameter.</param>
        /// <param name="culture">Culture information.</param>
        /// <returns>The converted value.</returns>
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // This expects exactly two boolean bindings. Any other count, or a value that is not
            // yet a bool while bindings resolve, collapses the star.
            if (values.Length == 2 && values[0] is bool && values[1] is bool)
            {
                var isIn = (bool)values[0];
                var onMouseOver = (bool)values[1];
                // The star shows only when both flags are true.
                return isIn && onMouseOver ? Visibility.Visible : Visibility.Collapsed;
            }

            return Visibility.Collapsed;
        }
    }
}
