/*
 * Maps a bool to a rotation angle in degrees for a data binding: true gives 0 and false gives 180,
 * turning the element upside down, while any other value, null included, gives 0.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;


namespace Lantedor.Synergis.Tiles.Converters
{
    /// <summary>
    /// Convert a boolean to a rotate angle.
    /// </summary>
    [Obfuscation(Exclude = true)]
    [ValueConversion(typeof(bool), typeof(double))]
    public sealed class BooleanToVerticalRotateAngleConverter : IValueConverter
    {
        #region IValueConverter Members
        /// <inheritdoc/>
        public object Convert(object value, Type typeTarget, object parameter, CultureInfo culture)
        {
            if (value is bool)
            {
                return ((bool)value) ? 0d : 180d;
            }
            return 0d;
        }


        /// <inheritdoc/>
        public object ConvertBack(object value, Type typeTarget, object parameter, CultureInfo culture)
        {
            // Only one-way bindings can use this converter.
            throw new NotSupportedException("ConvertBack not supported");
        }
        #endregion
    }
}
