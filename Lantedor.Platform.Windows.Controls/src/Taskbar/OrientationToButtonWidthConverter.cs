using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.Taskbar
{
    /// <summary>
    /// Provides conversion from UIElement Orientation to Width
    /// </summary>
    public sealed class OrientationToButtonWidthConverter : IValueConverter
    {
        /// <summary>
        /// Provides the forward conversion from Orientation to Width expecting a double to represent width, or double NaN if indeterminate width.
        /// </summary>
        /// <param name="value">Orientation from which calculate the width.</param>
        /// <param name="typeTarget">Not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <returns>The vertical item width if vertical, otherwise <see cref="double.NaN"/> for “Auto” width.</returns>
        public object Convert( object value, Type typeTarget, object parameter, CultureInfo culture )
        {
            // Only Vertical gives a fixed size. Horizontal, null and any other type all give NaN,
            // which WPF reads as Auto.
            if ( value is Orientation )
            {
                Orientation val = ( Orientation )value;
                // The value comes from PageList, so button widths follow that constant rather than
                // a number kept here.
                if ( val == Orientation.Vertical )
                    return PageList.VerticalItemWidth;
            }                
            return double.NaN;
        }

        /// <summary>
        /// Provides backward conversion from width to orientation, not supported by this converter.
        /// </summary>
        /// <param name="value">Not used.</param>
        /// <param name="typeTarget">Not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <remarks>Throws a <see cref="NotSupportedException"/> as a result of a non-existent conversion.</remarks>
        /// <returns>No conversion exists, therefore it will always throw an <see cref="NotSupportedException"/>.</returns>
        /// <exception cref="NotSupportedException">Conversion from a Width to an Orientation is not supported.</exception>
        public object ConvertBack( object value, Type typeTarget, object parameter, CultureInfo culture )
        {
            throw new NotSupportedException( "ConvertBack not supported" );
        }
    }
}
