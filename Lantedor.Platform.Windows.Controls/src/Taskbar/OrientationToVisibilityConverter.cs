using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.Taskbar
{
    /// <summary>
    /// Provides conversion from Orientation to Visibility
    /// </summary>
    [ValueConversion( typeof( Orientation ), typeof( Visibility ) )]
    internal class OrientationToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Provides the forward conversion from Orientation to Visibility
        /// </summary>
        /// <param name="value">Orientation to change to visible/collapsed</param>
        /// <param name="targetType">Not used</param>
        /// <param name="parameter">Whether the item is shown only when vertical</param>
        /// <param name="culture">Not used</param>
        /// <returns>Visibility of the item.</returns>
        /// <remarks>Converts a value to a visibility value.</remarks>
        public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            // Both casts are unchecked: a missing or non-bool parameter, or a null or
            // non-Orientation value, throws here. In XAML the parameter has to be a real bool, not
            // the string "True".
            bool collapse = ( bool )parameter;
            Orientation toConvert = ( Orientation )value;
            // With the parameter true the item shows only when vertical. With it false the item
            // shows only when horizontal.
            if ( collapse && toConvert == Orientation.Vertical )
                return Visibility.Visible;
            if ( collapse && toConvert == Orientation.Horizontal )
                return Visibility.Collapsed;
            if ( !collapse && toConvert == Orientation.Vertical )
                return Visibility.Collapsed;
            // Reached only when the parameter is false and the orientation is horizontal.
            return Visibility.Visible;
        }

        /// <summary>
        /// Provides the back conversion from Visibility to Orientation, not supported.
        /// </summary>
        /// <param name="value">Not used</param>
        /// <param name="targetType">Not used</param>
        /// <param name="parameter">Not used</param>
        /// <param name="culture">Not used</param>
        /// <exception cref="NotSupportedException">Conversion from a Visibility  to an Orientation is not supported.</exception>
        /// <returns>No conversion exists, therefore it will always throw an <see cref="NotSupportedException"/>.</returns>
        /// <remarks>Throws a <see cref="NotSupportedException"/> as a result of a non-existent conversion.</remarks>
        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
        {
            throw new NotSupportedException( "ConvertBack not supported" );
        }
    }
}
