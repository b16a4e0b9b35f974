using System;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.RemoteBrowser
{
    /// <summary>
    /// Allows to preserve column size if we are not in the current mode.
    /// </summary>
    internal sealed class BrowserSelectionTypeToColumnSizeConverter : IValueConverter
    {
        /// <summary>
        /// Gets or sets the DefaultWidth.
        /// </summary>
        public object DefaultWidth { get; set; }

        /// <summary>
        /// Converts a source value to a destination value.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value and parameter must be equal and both non-null. A match gives "*" so that
            // column fills the space; otherwise the column keeps DefaultWidth.
            bool currentOrientationEqualParameter = value != null && parameter != null && value.Equals(parameter);
            return currentOrientationEqualParameter ? "*" : DefaultWidth;
        }

        /// <summary>
        /// Converts a destination value back to a source value.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
