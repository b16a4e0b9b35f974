namespace Lantedor.Platform.Windows.Controls.License
{
    using System;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// An instance of this class transform a System.String into a System.Visbility.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(Visibility))]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal sealed class StringToCollapsedVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Converts some string into a visibility.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">The target type of the conversion.</param>
        /// <param name="parameter">The paramter to use when converting.</param>
        /// <param name="culture">The culture to use when converting.</param>
        /// <returns>The visibility result.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is not a string is treated as missing and always gives Collapsed.
            string stringValue = null;
            if (value is string)
            {
                stringValue = value as string;
            }

            string parameterString = null;
            if (parameter is string)
            {
                parameterString = parameter as string;
            }

            // A missing or non-string parameter becomes the empty string, so an empty value then
            // matches it and shows Visible.
            if (parameterString == null)
            {
                parameterString = string.Empty;
            }

            // The comparison ignores case and culture, so "Yes" and "YES" both match.
            if (stringValue == null || parameterString == null || !stringValue.Equals(parameterString, StringComparison.OrdinalIgnoreCase))
            {
                return Visibility.Collapsed;
            }

            return Visibility.Visible;
        }

        /// <summary>
        /// Opposite method of the convert.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">The target type of the conversion.</param>
        /// <param name="parameter">The paramter to use when converting.</param>
        /// <param name="culture">The culture to use when converting.</param>
        /// <returns>Null.</returns>
        public object ConvertBack(
          object value,
          Type targetType,
          object parameter,
          System.Globalization.CultureInfo culture)
        {
            // The binding is one-way, and converting back yields null.
            return null;
        }
    }
}
