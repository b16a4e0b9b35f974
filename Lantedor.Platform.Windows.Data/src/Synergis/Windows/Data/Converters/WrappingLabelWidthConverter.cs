namespace Lantedor.Synergis.Windows.Data.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Converts the actual width of the deploy rule grid column (which contains a wrapping label)
    /// into the width of the wrapping label by subtracting the width of the icon margins.
    /// </summary>
    public class WrappingLabelWidthConverter : IValueConverter
    {
        /// <summary>
        /// The width of the icon margins (plus margins).
        /// </summary>
        private const double IconWidth = 20;

        #region IValueConverter Members

        /// <summary>
        /// Convert.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">Ignored.</param>
        /// <param name="parameter">Ignored.</param>
        /// <param name="culture">Ignored.</param>
        /// <returns>The result after the conversion.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Input that is not a double gives zero.
            if (value is double)
            {
                double columnWidth = (double)value;

                // Check if the resulting width is not negative (when the width of the column is smaller than the width of the icon)
                if (columnWidth - IconWidth < 0)
                {
                    return 0;
                }

                // For example, a 150-wide column leaves 130 for the label.
                return columnWidth - IconWidth;
            }

            return 0;
        }

        /// <summary>
        /// Convert back.
        /// </summary>
        /// <param name="value">Ignored.</param>
        /// <param name="targetType">Ignored.</param>
        /// <param name="parameter">Ignored.</param>
        /// <param name="culture">Ignored.</param>
        /// <returns>Nothing.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back always throws, so this is for one-way bindings only.
            throw new NotImplementedException();
        }

        #endregion
    }
}
