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
    public sealed class OrientationToWidthConverter : IValueConverter
    {
        /// <summary>
        /// Provides the forward conversion from Orientation to Width.
        /// </summary>
        /// <param name="value">Orientation from which calculate the width.</param>
        /// <param name="typeTarget">Not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <returns><see cref="DependencyProperty.UnsetValue"/> if horizontal, a static width as defined here if vertical,
        /// or <b>null</b> if the value is not an orientation.</returns>
        public object Convert( object value, Type typeTarget, object parameter, CultureInfo culture )
        {
            // The result is boxed, so the width is returned as a double to match the target
            // width property.
            if ( value is Orientation )
            {
                Orientation val = ( Orientation )value;
                // Returning UnsetValue lets the property fall back to its own default or Auto
                // width instead of taking a fixed number.
                if ( val == Orientation.Horizontal )
                    return DependencyProperty.UnsetValue;
                if ( val == Orientation.Vertical )
                    return 80.0;
            }
            // A non-Orientation value gives null, not UnsetValue, so it takes a different path in
            // the binding than the horizontal case.
            return null;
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
